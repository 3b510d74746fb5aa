using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Camera
{
    /// <summary>
    /// Moves the camera away from its interest point over the given duration, holding it kinematic
    /// until that ends.
    /// </summary>
    public class LeaveCameraInterestPointSubTask : AbstractSubTask
    {
        private ICameraController3D cameraController;
        private bool previousKinematicState = false;

        public LeaveCameraInterestPointSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override void Cancel()
        {
            base.Cancel();
            cameraController.IsKinematic = previousKinematicState;
        }

        public override System.Collections.IEnumerator Update()
        {
            do
            {
                cameraController = CameraControllerProxy.Instance.GetController() as ICameraController3D;
                yield return null;
            } while (cameraController == null);

            // The kinematic flag is saved only after the controller is found.
            previousKinematicState = cameraController.IsKinematic;
            cameraController.IsKinematic = true;

            float duration = TryGetParameterValue<float>("duration", 0.0f);

            cameraController.LeaveInterestPoint(duration);
            while (cameraController.AnimatingInterestPoint)
            {
                yield return null;
            }

            cameraController.IsKinematic = previousKinematicState;
        }
    }
}
