/*
 * Task that glides a camera controller's focus point to a world target over several frames with a
 * quadratic ease-out. Start saves the controller's kinematic flag and forces it on. Success and
 * Cancel put the saved value back before the base class changes the state. The move time is the
 * distance divided by speed, clamped between minTime and maxTime.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Utils.View;

namespace Calnorex.Commons.Tasks.Cam
{
    public class Focus : AbstractTask
    {
        CameraController cameraController;
        Vector3 target;
        bool previousKinematicState;

        float minTime = 0.1f;
        float maxTime = 1.5f;
        /// <summary>
        /// Default speed is about 12.57 units per second. A 25-unit move would take about 2 s, so
        /// the clamp cuts it to 1.5 s. A 0.5-unit move is raised to 0.1 s.
        /// </summary>
        float speed = Mathf.Sqrt(2) * 40f / 4.5f;

        public Focus(CameraController cameraController, Vector3 target, float minTime, float maxTime, float speed) 
            : this(cameraController, target)
        {
            this.minTime = minTime;
            this.maxTime = maxTime;
            this.speed = speed;
        }

        public Focus(CameraController cameraController, Vector3 target)
        {
            this.cameraController = cameraController;
            this.target = target;
            Require("mainCamera");
        }

        public override void Start (Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError)
        {
            base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);
            this.previousKinematicState = this.cameraController.IsKinematic;
            this.cameraController.IsKinematic = true;
        }

        public override void Cancel()
        {
            this.cameraController.IsKinematic = this.previousKinematicState;

            base.Cancel();
        }

        protected override void Success()
        {
            this.cameraController.IsKinematic = this.previousKinematicState;

            base.Success();
        }

        public override IEnumerator Update ()
        {
            Vector3 from = this.cameraController.GetCurrentFocusPoint();
            Vector3 to = Vector3.zero;
            this.cameraController.ComputeFocusPoint(target, out to);
			float distance = Vector3.Distance(from, to);

            float totalTime = Mathf.Clamp(distance/speed, minTime, maxTime);
            float elapsedTime = 0;

            while( elapsedTime < totalTime )
            {
                // The loop yields before each move, so the first frame shows no motion and the
                // eased fraction never reaches 1. The MoveTo after the loop snaps to the exact
                // point.
                yield return null;
                Vector3 currentPos = Easing.Tween(from, to, elapsedTime/totalTime, Easing.Vector3.EaseOutQuad);
                this.cameraController.MoveTo( currentPos );
                elapsedTime += Time.deltaTime;
            }
			this.cameraController.MoveTo( to );

			// Throws if Pause left the task Paused when the loop ends, since Success accepts only
			// Running.
			Success();
        }
    }
}
