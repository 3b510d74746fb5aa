/*
 * Holds the task sequence, checking once per frame, until the given FlagTrigger's Flag becomes
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Tasks.Misc
{
	public class WaitForTriggerSubTask : AbstractSubTask
	{
		public WaitForTriggerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}
		public override IEnumerator Update()
		{
			// The as cast turns a missing or non-FlagTrigger value into null, and the subtask then
			// finishes without yielding.
			FlagTrigger trigger = TryGetParameterValue < object > ("flagTrigger", null) as FlagTrigger;
			if (trigger != null) {
				while (!trigger.Flag) {
					yield return null;
				}
			}
		}
	}
}
