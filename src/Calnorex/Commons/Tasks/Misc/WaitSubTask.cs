/*
 * Waits for "duration" seconds of scaled game time, measured from the first Update call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Misc
{
	public class WaitSubTask : AbstractSubTask
	{
		static int id = 0;

		private float duration;

		public WaitSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			float startTime = Time.time;
			duration = GetParameterValue<float>("duration");
			int currentID = id;
			id++;

			// The <= test means a duration of 0 still yields once, because the elapsed time is 0
			// on the first check.
			while((Time.time - startTime) <= duration)
			{
				yield return null;
			}
		}
	}
}
