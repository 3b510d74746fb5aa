/*
 * Task version of the interest-point move. It stores the key and flags when constructed, declares
 * a requirement on "mainCamera", and drives the move from Update. The kinematic flag is saved and
 * set on CameraControllerProxy in Start. Both Cancel and Success put it back.
 */
using System.Collections;

using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Tasks.Camera
{
    public class GoToCameraInterestPointTask : AbstractTask
    {
        private bool previousKinematicState = false;

        private string interestPointKey;
        private bool isItemId;
        private bool useOffset;

        public GoToCameraInterestPointTask(string interestPointKey, bool isItemId, bool useOffset) : base() 
        {
            this.interestPointKey = interestPointKey;
            this.isItemId = isItemId;
            this.useOffset = useOffset;

            Require("mainCamera");
        }

        public override void Start(System.Action<ITask> OnSuccess, System.Action<ITask> OnCanceled,
            System.Action<ITask> OnSkipped, System.Action<ITask> OnError)
        {
            base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);

            // The flag is saved on the proxy, not on a controller, so it is captured even before
            // Update has found an ICameraController3D.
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
            ICameraController3D cameraController;

            do
            {
                cameraController = CameraControllerProxy.Instance.GetController() as ICameraController3D;
                yield return null;
            } while (cameraController == null);

            // This overload takes no duration. Success is called only after AnimatingInterestPoint
            // turns false, and that restores the flag before base.Success.
            cameraController.GoToInterestPoint(interestPointKey, isItemId, useOffset);
            while (cameraController.AnimatingInterestPoint)
            {
                yield return null;
            }

            Success();
        }
    }
}
