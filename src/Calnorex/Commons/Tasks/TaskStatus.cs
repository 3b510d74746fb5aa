/*
 * Tracks the lifecycle state of one task and lets callers steer it without keeping it alive. The
 * task is held only through a WeakReference, and Cancel, Skip, Pause and Resume forward to it
 * while it still exists; once it has been collected they do nothing. State is assigned from
 * outside, and the boolean properties only read it. The class also holds a list of end callbacks
 * and a parameter list that stays null until SetParameters assigns it.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks
{
    public class TaskStatus
    {
        public string ErrorMsg { get; set; }
        /// <summary>
        /// Weak, so this status never keeps its task from being garbage collected; GetTask returns
        /// null once that has happened.
        /// </summary>
        private WeakReference weakTask;
        private TaskParameterList parameters;

        public readonly List<EndCallbackDelegate> EndCallbacks;

        public TaskState State { get; set; }

        public bool Cancelled
        {
            get { return State == TaskState.Cancelled; }
        }

        public bool Failed
        {
            get { return State == TaskState.Failed; }
        }

        public bool Succeeded
        {
            get { return State == TaskState.Succeeded; }
        }

        public bool NotStarted
        {
            get { return State == TaskState.NotStarted; }
        }

        public bool Running
        {
            get { return State == TaskState.Running; }
        }

        public bool Paused
        {
            get { return State == TaskState.Paused; }
        }

        public bool Skipped
        {
            get { return State == TaskState.Skipped; }
        }

        public bool Completed
        {
            // Terminal states only; NotStarted, Running and Paused all give false.
            get { return Succeeded || Failed || Cancelled || Skipped; }
        }

        public TaskParameterList Parameters
        {
            get { return parameters; }
        }

        public int Id { get; set; }
        internal string Scope { get; set; }

        public TaskStatus(ITask task)
        {
            this.weakTask = new WeakReference(task);
            // Every new status starts as NotStarted, whatever state the task itself is in.
            this.State = TaskState.NotStarted;
            EndCallbacks = new List<EndCallbackDelegate>();
        }

        public ITask GetTask()
        {
            return weakTask.Target as ITask;
        }

        public void Cancel()
        {
            var task = GetTask();
            if (task != null)
            {
                task.Cancel();
            }
        }

        public void Skip()
        {
            var task = GetTask();
            if (task != null)
            {
                task.Skip();
            }
        }

        public void Pause()
        {
            var task = GetTask();
            if (task != null)
            {
                task.Pause();
            }
        }

        public void Resume()
        {
            var task = GetTask();
            if (task != null)
            {
                task.Resume();
            }
        }

        public void AddEndCallback(EndCallbackDelegate callBack)
        {
            // Duplicates are allowed, so adding the same delegate twice registers it twice.
            EndCallbacks.Add(callBack);
        }

        public void RemoveEndCallback(EndCallbackDelegate callBack)
        {
            // List.Remove drops only the first matching entry and does nothing when the delegate
            // is absent.
            EndCallbacks.Remove(callBack);
        }

        /// <summary>
        /// Removes only the most recently added callback, not all of them, and does nothing on an
        /// empty list.
        /// </summary>
        internal void CleanCallbacks()
        {
            if (EndCallbacks.Count > 0)
            {
                EndCallbacks.RemoveAt(EndCallbacks.Count - 1);
            }
        }

        internal void SetParameters(TaskParameterList parameters)
        {
            this.parameters = parameters;
        }
    }
}
