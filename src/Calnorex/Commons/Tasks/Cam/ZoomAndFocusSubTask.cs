/*
 * Eases the camera's focus point and zoom toward values taken from named task parameters. The
 * parameters are camera, targetPosition and targetZoom, plus an optional minTime, maxTime, speed
 * and easing name. Update saves the camera's kinematic flag and sets it to true. It then tweens
 * focus and zoom over a single duration, snaps both to their targets and restores the flag. Cancel
 * restores the flag only when Update has already read the camera.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Cam
{

	public class ZoomAndFocusSubTask : AbstractSubTask
	{
		private bool previousKinematicState;
		private CameraController cameraController;
		public ZoomAndFocusSubTask (Dictionary<string, ITaskParameter>  parameters) : base (parameters)
		{
		}
		

		public override void Cancel ()
		{
			base.Cancel ();
			// Uses the controller read in Update; nothing to restore if canceled before Update has
			// run.
			if (this.cameraController != null)
				this.cameraController.IsKinematic = previousKinematicState;
		}
		
		public override IEnumerator Update(){
			cameraController = this.GetParameterValue<CameraController>("camera");
			Vector3 targetPosition = this.GetParameterValue<Vector3>("targetPosition");
			float targetZoom = this.GetParameterValue<float>("targetZoom");
			// The defaults match ZoomAndFocus: 0.1 s and 1.5 s bounds, and a speed of about 12.57.
			float minTime = this.TryGetParameterValue<float>("minTime", 0.1f);
   			float maxTime = this.TryGetParameterValue<float>("maxTime", 1.5f);
   			float speed = this.TryGetParameterValue<float>("speed", Mathf.Sqrt(2f) * 40f / 4.5f);
			// The same name keys both the Vector3 and Float easing tables, so it must exist in
			// both.
			string easingType = this.TryGetParameterValue<string>("easing", "EaseInOutQuad");

			// Saved before being overridden so that both Cancel and the end of Update can put it
			// back.
			previousKinematicState = this.cameraController.IsKinematic;
			this.cameraController.IsKinematic = true;

			float elapsedTime = 0f;

			Vector3 toPosition = Vector3.zero;
   			Vector3 fromPosition = this.cameraController.GetCurrentFocusPoint();
			this.cameraController.ComputeFocusPoint(targetPosition, out toPosition);

   			float distance = Vector3.Distance(fromPosition, toPosition);

   			// Only the focus distance sets the duration, so the zoom change cannot lengthen it; a
   			// distance of 0 gives minTime (0.1 s by default), even for a large zoom change.
   			float totalTime = Mathf.Clamp(distance / speed, minTime, maxTime);
			float fromZoom = this.cameraController.GetCurrentZoom();
			// Both easing functions are looked up once, before the loop.
			Easing.Vector3.EaseFunction easing3 = Easing.Vector3.EaseByType[easingType];
			Easing.Float.EaseFunction easing = Easing.Float.EaseByType[easingType];

			while (elapsedTime < totalTime)
			{
				float t = elapsedTime/totalTime;
				
				Vector3 currentPos = Easing.Tween (fromPosition, toPosition, t, easing3);
				cameraController.MoveTo(currentPos);

				float currentZoom = Easing.Tween (fromZoom, targetZoom, t, easing);
				cameraController.ZoomTo(currentZoom);

				elapsedTime += Time.deltaTime;
				yield return null;
			}

			// t stays below 1 in the loop, so the exact targets are applied before the flag is
			// restored.
			cameraController.MoveTo(toPosition);
			cameraController.ZoomTo(targetZoom);
			cameraController.IsKinematic = previousKinematicState;
			yield return null;
		}
	}

}
