/*
 * Task that checks once per frame until the watched task's status leaves the not-started state,
 * then reports success.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Tasks;

namespace Calnorex.Commons.Tasks.Misc
{
		public class WaitForTaskStart : AbstractTask
		{
				private TaskStatus targetTaskStatus;

				public WaitForTaskStart (TaskStatus target)
				{
						targetTaskStatus = target;
				}

				public override IEnumerator Update ()
				{
						// A null status, or a status with no task, ends the wait at once.
						while (targetTaskStatus != null && targetTaskStatus.GetTask() != null && targetTaskStatus.NotStarted) {																								
								yield return null;
						}
						Success ();
				}

				public override string ToString ()
				{
						return "[WaitForTaskStart] targetTask: " + targetTaskStatus.GetTask ();
				}
		}
}
