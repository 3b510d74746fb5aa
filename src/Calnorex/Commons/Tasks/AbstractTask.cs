/*
 * Shared base for tasks. It stores the four completion callbacks handed to Start, keeps a
 * TaskStatus whose id comes from a static counter, and collects tag and resource names in sets.
 * Subclasses implement Update and call Success when their work is done. Cancel and Skip can be
 * called from outside, and each fires its callback right away.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// Base for multi-frame steps: the runner drives Update as a coroutine, and the status moves
	/// NotStarted, Running, then Succeeded, Cancelled or Skipped, with Paused in between.
	/// </summary>
	public abstract class AbstractTask : ITask
	{
		/// <summary>
		/// Static counter shared by every subclass. Each SetupStatus call takes the next value as
		/// the status id, so the first task gets 0, the next 1, and so on.
		/// </summary>
		private static int count = 0;

		protected TaskStatus status;

		public AbstractTask()
		{
			SetupStatus();

			Tags = new HashSet<string>();
			Resources = new HashSet<string>();
		}

		public abstract IEnumerator Update ();

		#region Parameters
		protected Action<ITask> OnSuccess { get; set; }

		protected Action<ITask> OnError { get; set; }

		protected Action<ITask> OnCanceled { get; set; }

		protected Action<ITask> OnSkipped { get; set; }

		public HashSet<string> Tags { get; protected set; } 

		public HashSet<string> Resources { get; protected set; }

		public object Id { get; set; }
		#endregion

		#region Public API
		/// <summary>
		/// Resources is a set, so requiring the same name twice stores it once. Focus and Zoom call
		/// this from their constructors.
		/// </summary>
		public void Require(string resource)
		{
			Resources.Add(resource);
		}

		public virtual void Start (Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError)
		{
			this.OnSuccess = OnSuccess;
			this.OnError = OnError;
			this.OnCanceled = OnCanceled;
			this.OnSkipped = OnSkipped;

			// A task that is no longer NotStarted keeps its state; Start then only stores the
			// callbacks.
			if (status.State == TaskState.NotStarted) {
				status.State = TaskState.Running;
			}
		}

		/// <summary>
		/// Sets Cancelled from any state, even a finished one, then calls the stored callback. That
		/// callback is null if Start was never called.
		/// </summary>
		public virtual void Cancel ()
		{
			status.State = TaskState.Cancelled;

			if (null != OnCanceled) {
				OnCanceled (this);
			}
		}

		public virtual void Skip()
		{
			status.State = TaskState.Skipped;

			if (null != OnSkipped) {
				OnSkipped (this);
			}
		}

		public virtual void Pause()
		{
			if (status.State == TaskState.Running) {
				status.State = TaskState.Paused;
			}
		}

		public virtual void Resume()
		{
			if (status.State == TaskState.Paused) {
				status.State = TaskState.Running;
			}
		}
		#endregion

		protected void SetupStatus()
		{
			status = new TaskStatus (this);
			status.Id = count++;
		}

		/// <summary>
		/// A task can only succeed from Running. Calling this while Paused, or again after
		/// Succeeded, throws instead of calling OnSuccess.
		/// </summary>
		protected virtual void Success()
		{
			if (status.State == TaskState.Running) {
				status.State = TaskState.Succeeded;

				if (null != OnSuccess) {
					OnSuccess (this);
				}
			} else {
				throw new InvalidOperationException(
					string.Format("TaskStatus on {0}: A running task cant be completed twice.", status.State.ToString()));
			}
		}

		public TaskStatus GetStatus()
		{
			return status;
		}
			
	}
}
