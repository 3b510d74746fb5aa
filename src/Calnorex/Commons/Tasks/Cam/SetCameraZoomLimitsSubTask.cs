/*
 * Sub-task that updates the zoom limits of the ICameraController in "camera" from the optional
 * "min" and "max" parameters, in one step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Commons.Events;

namespace Calnorex.Commons.Tasks.Cam
{
	public class SetCameraZoomLimitsSubTask : AbstractSubTask
	{
		public SetCameraZoomLimitsSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
		

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			ICameraController cameraController = GetParameterValue<ICameraController>("camera");
			float min = TryGetParameterValue<float>("min", -1f);
			float max = TryGetParameterValue<float>("max", -1f);

			// Both bounds default to -1, so a missing or negative bound leaves that limit as it
			// was, while 0 is applied. For example, min 2 with no max changes only MinZoom.
			if (0 <= min)
			{
				cameraController.MinZoom = min;
			}
			if (0 <= max)
			{
				cameraController.MaxZoom = max;
			}
			
			yield return null;
		}


	}
}
