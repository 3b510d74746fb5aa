/*
 * Sub-task that sets IsKinematic on the ICameraController in "camera" to the bool "value"
 * parameter. Unlike Focus and MapFocusSubTask, it keeps no previous value to restore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Commons.Events;

namespace Calnorex.Commons.Tasks.Cam
{
	public class SetCameraIsKinematicSubTask : AbstractSubTask
	{
		public SetCameraIsKinematicSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
		

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			ICameraController cameraController = GetParameterValue<ICameraController>("camera");
			bool value = GetParameterValue<bool>("value");

			cameraController.IsKinematic = (value);

			yield return null;
		}


	}
}
