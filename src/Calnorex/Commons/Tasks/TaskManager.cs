using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// Runs tasks over frames. A task takes its first step in Execute and then one step a frame,
	/// in Update (as a coroutine, so what it yields is waited for) or in LateUpdate. A task that
	/// requires a resource cancels the running tasks that hold it; the tasks of a scope are
	/// cancelled together when the scope closes.
	/// </summary>
	public class TaskManager : MonoBehaviour
	{
		protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private readonly List<ITask> tasks = new List<ITask>();
		private readonly Dictionary<ITask, IEnumerator> lateUpdateTasks = new Dictionary<ITask, IEnumerator>();

		/// <summary>
		/// The task whose step is running, so that its subtasks can reach it.
		/// </summary>
		public ITask RunningTask { get; private set; }

		#region Execution
		public TaskStatus Execute(ITask task)
		{
			return Execute(task, string.Empty);
		}

		public TaskStatus Execute(ITask task, string scope)
		{
			return Execute(task, TaskExecutionOption.None, TaskExecutionLoop.Update, scope);
		}

		public TaskStatus Execute(ITask task, TaskExecutionOption option, TaskExecutionLoop loop, string scope)
		{
			TaskStatus status = task.GetStatus();
			status.Scope = scope;
			foreach (ITask holder in tasks.Where(t => t.Resources.Overlaps(task.Resources)).ToArray())
			{
				holder.Cancel();
			}

			tasks.Add(task);
			task.Start(End, End, End, End);
			IEnumerator update = task.Update();
			if (loop == TaskExecutionLoop.LateUpdate)
			{
				if (Step(task, update))
				{
					lateUpdateTasks[task] = update;
				}
			}
			else
			{
				StartCoroutine(Run(task, update));
			}
			return status;
		}

		/// <summary>
		/// Cancels every running task that was executed in the given scope.
		/// </summary>
		public void ClearAllScopeTasks(string scope)
		{
			foreach (ITask task in tasks.Where(t => t.GetStatus().Scope == scope).ToArray())
			{
				task.Cancel();
			}
		}
		#endregion

		#region Stepping
		private IEnumerator Run(ITask task, IEnumerator update)
		{
			while (Step(task, update))
			{
				yield return task.GetStatus().Paused ? null : update.Current;
			}
		}

		private void LateUpdate()
		{
			foreach (KeyValuePair<ITask, IEnumerator> entry in lateUpdateTasks.ToArray())
			{
				if (!Step(entry.Key, entry.Value))
				{
					lateUpdateTasks.Remove(entry.Key);
				}
			}
		}

		/// <summary>
		/// Runs one step of the task unless it is paused. False once the task has ended: it
		/// finished, was cancelled or skipped, or threw, in which case it fails.
		/// </summary>
		private bool Step(ITask task, IEnumerator update)
		{
			TaskStatus status = task.GetStatus();
			if (status.Paused)
			{
				return true;
			}

			ITask previous = RunningTask;
			RunningTask = task;
			try
			{
				if (!status.Completed && update.MoveNext() && !status.Completed)
				{
					return true;
				}
				tasks.Remove(task);
				return false;
			}
			catch (Exception e)
			{
				log.Error(string.Format("Task {0} failed", task), e);
				status.ErrorMsg = e.Message;
				status.State = TaskState.Failed;
				End(task);
				return false;
			}
			finally
			{
				RunningTask = previous;
			}
		}

		/// <summary>
		/// Called however a task ends; its end callbacks may remove themselves.
		/// </summary>
		private void End(ITask task)
		{
			tasks.Remove(task);
			lateUpdateTasks.Remove(task);
			foreach (EndCallbackDelegate callback in task.GetStatus().EndCallbacks.ToArray())
			{
				callback(task);
			}
		}
		#endregion
	}
}
