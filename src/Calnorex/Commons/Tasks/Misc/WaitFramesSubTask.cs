/*
 * Waits a set number of frames by yielding WaitForEndOfFrame once per frame; for example, frames 3
 * gives three waits, and 0 or a negative count finishes without waiting.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Misc
{
	public class WaitFramesSubTask:AbstractSubTask
	{
		public WaitFramesSubTask (Dictionary<string, ITaskParameter> parameters): base(parameters)
		{
		}

		public override IEnumerator Update ()
		{
			int frames = GetParameterValue<int> ("frames");
			for (int i = 0; i < frames; i++) {
				yield return new WaitForEndOfFrame ();
			}
		}
	}
}
