/*
 * Moves the camera's focus point toward a world position while zooming to a target field of view,
 * as one task. Start saves the camera's kinematic flag and sets it to true. The Update coroutine
 * then waits for a CameraController and picks one duration that covers both the focus move and the
 * zoom change. It eases both values each frame, snaps to the exact targets and calls Success.
 * Success and Cancel both put the saved kinematic flag back.
 */
using System;
using System.Collections;

using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Commons.Tasks.Cam
{

	public class ZoomAndFocus : AbstractTask
	{
		private Vector3 targetPosition;
		private float targetFov;
		/// <summary>
		/// Read in Start and written back by Cancel and Success, so the camera ends in the state it
		/// had before the task.
		/// </summary>
		private bool previousKinematicState;
		private float minTime;
		private float maxTime;
		/// <summary>
		/// Chains to the two-argument constructor, then overwrites its 0.1 s and 1.5 s duration
		/// bounds.
		/// </summary>
		public ZoomAndFocus(Vector3 targetPosition, float targetFov, float minTime, float maxTime) : this(targetPosition, targetFov)
		{
			this.minTime = minTime;
			this.maxTime = maxTime;
		}

		public ZoomAndFocus(Vector3 targetPosition, float targetFov)
		{
			this.minTime = 0.1f;
			this.maxTime = 1.5f;
			this.targetPosition = targetPosition;
			this.targetFov = targetFov;
			this.Require("mainCamera");
		}

		/// <summary>
		/// Focus distance covered per second, about 12.57; a 25-unit move gives about 1.99 s, which
		/// the clamp cuts to the default 1.5 s.
		/// </summary>
		private float cameraSpeed
		{
			get
			{
				return Mathf.Sqrt(2f) * 40f / 4.5f;
			}
		}

		/// <summary>
		/// Zoom change per second, so a change of 10 takes 0.5 s before clamping.
		/// </summary>
		private float maxVariationFOV
		{
			get
			{
				return 20f;
			}
		}

		public override void Start(Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError)
		{
			base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);
			// Saved before the override so the flag can be restored when the task ends.
			previousKinematicState = CameraControllerProxy.Instance.IsKinematic;
			CameraControllerProxy.Instance.IsKinematic = true;

		}

		public override void Cancel()
		{
			CameraControllerProxy.Instance.IsKinematic = previousKinematicState;
			base.Cancel();
		}


		protected override void Success()
		{
			CameraControllerProxy.Instance.IsKinematic = previousKinematicState;
			base.Success();
		}

		public override IEnumerator Update()
		{
			CameraController cameraController;
			// Polls until the proxy hands back a CameraController, yielding at least one frame
			// even when the controller is ready at once.
			do
			{
				cameraController =  CameraControllerProxy.Instance.GetController() as CameraController;
				yield return null;
			}
			while (cameraController == null);
			Vector3 from = cameraController.GetCurrentFocusPoint();
			float fromFOV = cameraController.GetCurrentZoom();
			Vector3 to;
			cameraController.ComputeFocusPoint(targetPosition, out to);
			float currentFov = cameraController.GetCurrentZoom();
			float distance = Vector3.Distance(from, to);

			// With the default bounds, a 5-unit move gives 5 / 12.57, about 0.40 s, which is
			// inside the 0.1 to 1.5 s range.
			float totalTimeDistance = Mathf.Clamp(distance / cameraSpeed, minTime, maxTime);
			float distanceFOV = Mathf.Abs(fromFOV - targetFov);
			float totalTimeFOV = Mathf.Clamp(distanceFOV / maxVariationFOV, minTime, maxTime);

			// The longer of the two durations drives both tweens; a 0.40 s move with a zoom change
			// of 30 (1.5 s) runs for 1.5 s.
			float totalTime = Mathf.Max(totalTimeDistance, totalTimeFOV);

			float elapsedTime = 0f;
			while (elapsedTime < totalTime)
			{		
				// Fetched again each frame; on frames where it is null nothing moves, but the
				// elapsed time still advances.
				cameraController =  CameraControllerProxy.Instance.GetController() as CameraController;
				float t = elapsedTime/totalTime;
				Vector3 pos = Easing.Tween (from, to, t, Easing.Vector3.EaseOutQuad);
				float fov = Easing.Tween (currentFov, targetFov, t, Easing.Float.EaseOutQuad);
				if (cameraController != null)
				{
					cameraController.MoveTo(pos);
					cameraController.ZoomTo(fov);
				}
				elapsedTime += Time.deltaTime;
				yield return null;
			}

			// t stays below 1 inside the loop, so the exact targets are applied here.
			if (cameraController != null)
			{
				cameraController.MoveTo(to);
				cameraController.ZoomTo(targetFov);
			}
			// Restores the saved kinematic flag through the Success override.
			Success();

		}
	}

}
