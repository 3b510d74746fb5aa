/*
 * Sends the current 3D camera controller to a named interest point and waits until its animation
 * finishes. Update polls CameraControllerProxy each frame until it yields an ICameraController3D.
 * It holds that controller kinematic during the move and restores the saved flag when
 * AnimatingInterestPoint turns false, or on Cancel.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Camera
{
    public class GoToCameraInterestPointSubTask : AbstractSubTask
    {
        private ICameraController3D cameraController;
        private bool previousKinematicState = false;

        public GoToCameraInterestPointSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override void Cancel()
        {
            base.Cancel();
            if (cameraController != null)
            {
                cameraController.IsKinematic = previousKinematicState;
            }
        }

        public override IEnumerator Update()
        {
            ICameraController3D controller;
            // The loop yields before it tests, so at least one frame passes even when a controller
            // is available at once.
            do
            {
                controller = CameraControllerProxy.Instance.GetController() as ICameraController3D;
                yield return null;
            } while(controller == null);

            // The controller is kept only once its state is saved, so a Cancel before that
            // restores nothing.
            cameraController = controller;
            previousKinematicState = cameraController.IsKinematic;
            cameraController.IsKinematic = true;

            string interestPointKey = GetParameterValue<string>("interestPointKey");
            // Duration defaults to 0 and both flags to false; all four values go straight to
            // GoToInterestPoint.
            float duration = TryGetParameterValue<float>("duration", 0.0f);
            bool isItemId = TryGetParameterValue<bool>("isItemId", false);
            bool useOffset = TryGetParameterValue<bool>("useOffset", false);
       
            cameraController.GoToInterestPoint(interestPointKey, duration, isItemId, useOffset);
            while (cameraController.AnimatingInterestPoint)
            {
                yield return null;
            }

            cameraController.IsKinematic = previousKinematicState;
        }
    }
}
