using System;
using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Tasks
{

	/// <summary>
	/// Started with four callbacks, one for each way the task can end.
	/// </summary>
	public interface ITask
	{
		// start the task
		void Start (Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError);

		// stop the task
		void Cancel ();

		// pause the task and update will do nothing until resume
		void Pause ();

		// resume the task and update
		void Resume ();

		// complete the task
		void Skip ();

		// current status for this task
		TaskStatus GetStatus ();

		// if paused, save the iterator to run later
		IEnumerator Update ();
		
		// tags
		HashSet<string> Tags { get; }

		// resources
		HashSet<string> Resources { get; }

		// different ways to require things
		void Require (string resource);
		

		// as we will hand out ids for multiple concurrent tasks, set/read from JobContainer
		object Id { get; set; }
	}

	/// <summary>
	/// Of these, Cancelled, Skipped, Failed and Succeeded match the four Start callbacks.
	/// </summary>
	public enum TaskState
	{
		NotStarted,
		Running,
		Paused,
		Cancelled,
		Skipped,
		Failed,
		Succeeded
	}
}
