/*
 * A step owned by a TaskContainer, advanced through its IEnumerator Update and controlled by
 * pause, resume, cancel and skip. ISubTaskGroup adds children and lists those running.
 */
using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Tasks
{
	public interface ISubTask
	{
		TaskContainer Owner { get; set; }

		IEnumerator Update ();

		bool AtOnce ();

		void Pause ();

		void Resume ();

		void Cancel ();

		void Skip ();
	}

	public interface ISubTaskGroup : ISubTask
	{
		void AddSubTask (ISubTask subTask);

		List<ISubTask> Running { get; }
	}
}
