/*
 * Task that eases a camera's linear zoom from its current value to a target over several frames
 * with a quadratic ease-out. Like Focus, it holds the kinematic flag on while it runs. The
 * duration is the zoom change divided by speed, with no clamp.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Events;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Commons.Tasks.Cam
{
    public class Zoom : AbstractTask
    {
        CameraController cameraController;
        float target;
        float speed;

        bool previousKinematicState;

        /// <summary>
        /// Default speed is 1.5 linear-zoom units per second, so a zoom from 2 to 5 takes 2
        /// seconds.
        /// </summary>
        public Zoom(CameraController cameraController, float target) 
            : this(cameraController, target, 1.5f)
        {
        }

        public Zoom(CameraController cameraController, float target, float speed)
        {
            this.cameraController = cameraController;
            this.target = target;
            this.speed = speed;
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
            float current = cameraController.GetCurrentLinearZoom();
            // If current already equals target, the duration is 0 and the loop is skipped. The
            // zoom is then set once and Success runs in the same step.
            float totalTime = Mathf.Abs(current-target)/speed;
            float elapsedTime = 0;

            while( elapsedTime < totalTime )
            {
                // Yields before each step, as Focus does, so the eased fraction never reaches 1.
                // The LinearZoomTo after the loop sets the exact target.
                yield return null;
                float zoom = Easing.Tween(current, target, elapsedTime/totalTime, Easing.Float.EaseOutQuad);
                cameraController.LinearZoomTo( zoom );
                elapsedTime += Time.deltaTime;
            }
			cameraController.LinearZoomTo( target );

            Success();
        }
    }
}
