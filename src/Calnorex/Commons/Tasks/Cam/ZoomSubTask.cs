/*
 * Eases only the camera zoom toward the "target" parameter, using optional time bounds, speed and
 * easing name. The default easing is EaseOutQuad. A change of 1.1 or less leaves the camera
 * untouched and ends without yielding. Larger changes set the camera to kinematic while the tween
 * runs, snap to the target and restore the previous flag.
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

	public class ZoomSubTask : AbstractSubTask
	{
		private bool previousKinematicState;
		private CameraController cameraController;
		public ZoomSubTask (Dictionary<string, ITaskParameter>  parameters) : base (parameters)
		{
		}
		
		public override void Cancel ()
		{
			base.Cancel ();
			if (this.cameraController != null)
				this.cameraController.IsKinematic = previousKinematicState;
		}
		
		public override IEnumerator Update(){
			cameraController = this.GetParameterValue<CameraController>("camera");
			float target = this.GetParameterValue<float>("target");
			float minTime = this.TryGetParameterValue<float>("minTime", 0.1f);
   			float maxTime = this.TryGetParameterValue<float>("maxTime", 1.5f);
   			float speed = this.TryGetParameterValue<float>("speed", Mathf.Sqrt(2f) * 40f / 4.5f);
			string easingType = this.TryGetParameterValue<string>("easing", "EaseOutQuad");			
			float fromZoom = this.cameraController.GetCurrentZoom();			
   			float distance = Mathf.Abs(target - fromZoom);
			Easing.Float.EaseFunction easing = Easing.Float.EaseByType[easingType];
			// From 40 to 41 the change is 1, so nothing happens. From 40 to 45 the change is 5,
			// which gives 5 / 12.57, about 0.40 s, at the default speed.
			if (distance > 1.1f)
			{
				previousKinematicState = this.cameraController.IsKinematic;
				this.cameraController.IsKinematic = true;
				float elapsedTime = 0f;
	   			// Here the speed divides a zoom change rather than a distance.
	   			float totalTime = Mathf.Clamp(distance / speed, minTime, maxTime);				
				while (elapsedTime < totalTime)
				{
					float t = elapsedTime/totalTime;					
					float currentZoom = Easing.Tween (fromZoom, target, t, easing);
					cameraController.ZoomTo(currentZoom);
	
					elapsedTime += Time.deltaTime;
					yield return null;
				}

				// The loop's last t is below 1, so the exact target is applied before the
				// kinematic flag is restored.
				cameraController.ZoomTo(target);
				cameraController.IsKinematic = previousKinematicState;
			}
		}
	}

}
