/*
 * Sub-task that calls ZoomTo on the CameraController in "camera" with the float "target" parameter
 * in one step. Unlike the Zoom task, it uses ZoomTo rather than LinearZoomTo and does no easing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Commons.Events;

namespace Calnorex.Commons.Tasks.Cam
{
	public class SetCameraZoomSubTask : AbstractSubTask
	{
		public SetCameraZoomSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
		

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			CameraController cameraController = GetParameterValue<CameraController>("camera");
			float target = GetParameterValue<float>("target");

			cameraController.ZoomTo(target);
			
			yield return null;
		}


	}
}
