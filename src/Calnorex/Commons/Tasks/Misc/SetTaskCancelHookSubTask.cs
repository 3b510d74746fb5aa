/*
 * Installs the "action" parameter as the cancel hook of the task that the shared TaskManager is
 * running now; the manager is fetched from Context under "taskManager". With no manager or no
 * running task nothing changes, and the subtask still ends after one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Misc
{
	public class SetTaskCancelHookSubTask : AbstractSubTask
	{
		public SetTaskCancelHookSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override IEnumerator Update ()
		{
			Action action = GetParameterValue<Action>("action");
			TaskManager taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
			
			if (taskManager != null) {
				if (taskManager.RunningTask != null) {
					// The running task is cast directly, so a running task that is not a
					// TaskContainer makes this line throw InvalidCastException.
					var taskContainer = (TaskContainer)taskManager.RunningTask;
					if (taskContainer != null) {
					taskContainer.CancelHook = action;
					}
				}
			}
			
			yield return null;
		}

		public override bool AtOnce ()
		{
			return true;
		}
	}
}
