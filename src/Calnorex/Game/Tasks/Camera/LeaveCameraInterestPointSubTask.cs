/*
 * Moves the current 3D camera controller off its interest point and waits for that animation to
 * finish. It polls CameraControllerProxy each frame until an ICameraController3D is available,
 * then holds it kinematic during the move. The saved flag is restored when the animation ends or
 * on Cancel.
 */
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Camera
{
    public class LeaveCameraInterestPointSubTask : AbstractSubTask
    {
        private ICameraController3D cameraController;
        private bool previousKinematicState = false;

        public LeaveCameraInterestPointSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override void Cancel()
        {
            base.Cancel();
            if (cameraController != null)
            {
                cameraController.IsKinematic = previousKinematicState;
            }
        }

        public override System.Collections.IEnumerator Update()
        {
            ICameraController3D controller;
            do
            {
                controller = CameraControllerProxy.Instance.GetController() as ICameraController3D;
                yield return null;
            } while (controller == null);

            // The controller is kept only once its kinematic flag is saved, so a Cancel before
            // that restores nothing.
            cameraController = controller;
            previousKinematicState = cameraController.IsKinematic;
            cameraController.IsKinematic = true;

            // Duration defaults to 0 when the parameter is absent.
            float duration = TryGetParameterValue<float>("duration", 0.0f);

            // AnimatingInterestPoint is polled once per frame, so the task ends on the first frame
            // after it turns false.
            cameraController.LeaveInterestPoint(duration);
            while (cameraController.AnimatingInterestPoint)
            {
                yield return null;
            }

            cameraController.IsKinematic = previousKinematicState;
        }
    }
}
