/*
 * Wraps one sub-task together with its definition and parameter list, makes itself the sub-task's
 * owner, and requires whatever resources the resolver returns. Update steps through the sub-task's
 * enumerator to its end, passing on each yielded value, and then reports success. Cancel, skip,
 * pause and resume are passed on to the sub-task. Reset restores the status and parameters so the
 * same container can run again.
 */
using System;
using System.Collections;
using Calnorex.Commons.Models.Tasks;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks
{
    public class TaskContainer : AbstractTask, IResetable
    {
        private readonly ISubTask task;
        private TaskParameterList parameters;

        private readonly TaskDefinition definition;
        public Action CancelHook;

        public TaskContainer(TaskDefinition definition, ISubTask task, TaskParameterList parameters, TaskResourceResolver taskResourceResolver)
        {
            this.definition = definition;
            this.task = task;
            this.parameters = parameters;
            // The owner link is set in the constructor, before any Update call.
            task.Owner = this;
            if (taskResourceResolver != null)
            {
                Require(taskResourceResolver.Resolve());
            }
        }

        public ISubTask CurrentTask
        {
            get { return task; }
        }

        public override IEnumerator Update()
        {
            IEnumerator handler = task.Update();
            while (handler.MoveNext())
            {
                yield return handler.Current;
            }

            // Success is only reported while the status is still running, so a container that was
            // cancelled or otherwise ended during the run keeps that status.
            if (status.Running)
            {
                Success();
            }
        }

        public override void Cancel()
        {
            // The sub-task is cancelled first, then the optional hook runs, and only then does the
            // container's own status change.
            task.Cancel();
            if (CancelHook != null)
            {
                CancelHook();
            }
            base.Cancel();
        }

        public override void Skip()
        {
            task.Skip();
            base.Skip();
        }

        public override void Pause()
        {
            // The container pauses before its sub-task, and on resume it also goes first.
            base.Pause();
            task.Pause();
        }

        public override void Resume()
        {
            base.Resume();
            task.Resume();
        }

        public void Reset()
        {
            SetupStatus();
            parameters.Reset();
        }

        public string Name
        {
            get { return definition.Name; }
        }

        public TaskScope Scope
        {
            get { return definition.Scope; }
        }

        internal TaskParameterList Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        internal TaskParameterListDefinition ParameterDefinitions
        {
            get { return definition.TaskParameterListDefinition; }
        }

        public override string ToString()
        {
            return string.Format("TaskContainer ---> Name [{0}], Parameters: [{1}]", definition.Name, parameters);
        }
    }
}
