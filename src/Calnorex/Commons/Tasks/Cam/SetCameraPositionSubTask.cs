/*
 * Sub-task that moves the CameraController in "camera" straight to the "target" position with a
 * single MoveTo call. There is no tween and the kinematic flag is left alone, unlike Focus and
 * MapFocusSubTask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Commons.Events;

namespace Calnorex.Commons.Tasks.Cam
{
	public class SetCameraPositionSubTask : AbstractSubTask
	{
		public SetCameraPositionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
		

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			CameraController cameraController = GetParameterValue<CameraController>("camera");
			Vector3 target = GetParameterValue<Vector3>("target");

			cameraController.MoveTo(target);

			yield return null;
		}


	}
}
