/*
 * Cancels whatever the "task" parameter holds, whether a TaskStatus or an ITask. A value of any
 * other type, or a missing or null parameter, is ignored.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks
{

	public class CancelTaskSubTask : AbstractSubTask 
	{		
		public CancelTaskSubTask (Dictionary<string, ITaskParameter>  parameters) : base (parameters)
		{
		}
		
		public override IEnumerator Update ()
		{
			object task = this.TryGetParameterValue<object> ("task", null);
			
			// Yields one frame only when a value was supplied; otherwise the coroutine ends
			// without yielding.
			if (task != null) {
				if (task is TaskStatus) {
					(task as TaskStatus).Cancel ();
				} else if (task is ITask) {
					(task as ITask).Cancel ();
				}
				yield return null;
			}
		}
	}

}
