/*
 * Plays a named animation on the combat camera and stops it at the end of the same frame. As a
 * result, the animation is applied for a single frame and then halted.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Combat
{
	public class SetCameraInitialPosition : AbstractSubTask
	{
		public SetCameraInitialPosition(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		/// <summary>
		/// Returns false, unlike most sub-tasks here, because Update waits for the end of the
		/// frame.
		/// </summary>
		public override bool AtOnce()
		{
			return false;
		}

		public override IEnumerator Update()
		{
			CombatCameraController cameraController = GetParameterValue<CombatCameraController>("camera");
			string animation = GetParameterValue<string>("animation");
			cameraController.PlayAnimation(animation);
			yield return new WaitForEndOfFrame();

			cameraController.StopAnimation();
		}
    }
}
