/*
 * Polls the "view" ActorViewController once per frame until it reports the named animation event
 * or the timeout passes, whichever comes first.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using UnityEngine;

namespace Calnorex.Commons.Tasks.Misc
{
	/// <summary>
	///WaitForAnimationEventSubTask . Wait until an animation event is triggered.
	/// </summary>
	public class WaitForAnimationEventSubTask : AbstractSubTask
	{
		public WaitForAnimationEventSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}
		
		public override IEnumerator Update()
		{
			ActorViewController view = GetParameterValue<ActorViewController>("view");
			string eventName = GetParameterValue<string>("eventName");
			float timeOut = TryGetParameterValue<float>("timeout", 5f);
			
			// Real time is used, so Time.timeScale does not stretch the wait. With the default
			// timeout of 5, the task ends silently after about five seconds even if the event
			// never fires.
			float startTime = Time.realtimeSinceStartup;
			while ((Time.realtimeSinceStartup - startTime) < timeOut) {
				bool eventResult =  view.GetAnimationEvent(eventName);
				if (eventResult) { // the animtaiton event is triggered!
					break;
				}
				yield return null;
			}
		}
}
}
