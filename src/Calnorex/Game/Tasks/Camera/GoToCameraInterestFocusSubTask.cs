/*
 * Glides a sphere camera's focus point to a target position, easing it along on every frame over a
 * time that grows with the distance. Update saves the camera's kinematic flag and forces it on for
 * the move, then restores it at the end. Cancel restores the saved flag too, once the camera has
 * been resolved.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Camera
{
    public class GoToCameraInterestFocusSubTask : AbstractSubTask
    {
        private bool previousKinematicState = false;
        SphereCameraController cameraController;

        public GoToCameraInterestFocusSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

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
            cameraController = GetParameterValue<SphereCameraController>("camera");
            UnityEngine.Vector3 targetPosition = GetParameterValue<UnityEngine.Vector3>("targetPosition");
            float minTime = TryGetParameterValue<float>("minTime", 0.1f);
            float maxTime = TryGetParameterValue<float>("maxTime", 1.5f);
            float speed = TryGetParameterValue<float>("speed", 0.02f);
            string easingType = TryGetParameterValue<string>("easing", "EaseInOutQuad");

            previousKinematicState = cameraController.IsKinematic;
            cameraController.IsKinematic = true;

            float elapsedTime = 0.0f;
            UnityEngine.Vector3 toPosition = targetPosition;
            UnityEngine.Vector3 fromPosition = cameraController.CurrentFocusPoint;

            float distance = UnityEngine.Vector3.Distance(fromPosition, toPosition);
            // The time is distance over speed, held between minTime and maxTime. With the
            // defaults, a distance of 0.01 takes 0.5 s, while 0.1 would need 5 s and is clamped to
            // 1.5. A zero distance still takes minTime, so t never divides by zero.
            float totalTime = UnityEngine.Mathf.Clamp(distance / speed, minTime, maxTime);

            // The "easing" parameter is looked up by exact name in the EaseByType dictionary; the
            // default is EaseInOutQuad.
            Calnorex.Commons.Utils.View.Easing.Vector3.EaseFunction easing =
                Calnorex.Commons.Utils.View.Easing.Vector3.EaseByType[easingType];

            while (elapsedTime < totalTime)
            {
                float t = elapsedTime / totalTime;
                UnityEngine.Vector3 currentPos = Calnorex.Commons.Utils.View.Easing.Tween(fromPosition, toPosition, t, easing);
                cameraController.MoveTo(currentPos);
                elapsedTime += UnityEngine.Time.deltaTime;
                yield return null;
            }

            // The loop exits while t is still below 1, so this final MoveTo is what lands the
            // focus exactly on the target.
            cameraController.MoveTo(toPosition);
            cameraController.IsKinematic = previousKinematicState;
            yield return null;
        }
    }
}
