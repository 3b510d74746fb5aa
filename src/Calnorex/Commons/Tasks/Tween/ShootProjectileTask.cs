/*
 * Moves a projectile transform in a straight line at constant speed from a source toward a target,
 * one step per frame as a coroutine. When targetAnchor is given, its position is re-read each
 * frame, so the projectile follows a moving target. The loop ends on arrival or after timeout
 * seconds. Afterwards the projectile may be parented to the anchor and may be destroyed. The
 * source may be a Vector3, Transform, GameObject or Component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity.Extensions;

namespace Calnorex.Commons.Tasks.Tween
{
    public class ShootProjectileTask : AbstractSubTask
    {
        public ShootProjectileTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            var targetAnchor = TryGetParameterValue<Transform>("targetAnchor", null);
            // Used only while no targetAnchor is set, and defaults to the world origin.
            var targetPosition = TryGetParameterValue<Vector3>("target", Vector3.zero);
            var sourcePosition = GetPosition(GetParameterValue<object>("source"));
            var timeout = GetParameterValue<float>("timeout");
            // With the default speed of 0 and a nonzero distance, delta stays 0 and the projectile
            // never moves. The loop then lasts until timeout.
            var speed = TryGetParameterValue<float>("speed", 0);
            var destroy = TryGetParameterValue<bool>("destroy", false);
            var projectile = GetParameterValue<Transform>("projectile");

            var elapsedTime = 0f;
            projectile.position = sourcePosition;

            var reachTarget = false;
            var currentPosition = sourcePosition;
            var prevPosition = currentPosition;
            
            while (elapsedTime < timeout && !reachTarget)
            {
                targetPosition = targetAnchor != null ? targetAnchor.position : targetPosition;
                
                // Measured from last frame's position rather than the source, so the path bends
                // toward a moving anchor.
                var projDirection = targetPosition - prevPosition;
                var totalDistance = projDirection.magnitude;
                var delta = speed * Time.deltaTime;

                // Example: speed 10 and deltaTime 0.02 give delta 0.2; with 5 units left the
                // projectile advances 0.2 (scale 0.04). With 0.1 left it snaps to the target and
                // the loop stops. A zero distance also takes the else branch, so the division
                // never sees a zero denominator.
                if (delta < totalDistance)
                {
                    currentPosition = prevPosition + (projDirection * (delta / totalDistance));
                }
                else
                {
                    currentPosition = targetPosition;
                    reachTarget = true;
                }

                // Leaves the facing unchanged on frames without movement instead of setting
                // forward from a zero vector.
                if (!currentPosition.Approximately(prevPosition))
                {
                    projectile.forward = Vector3.Normalize(currentPosition - prevPosition);
                }

                projectile.position = currentPosition;
                
                prevPosition = currentPosition;
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            
            // Applies whether the loop ended by arrival or by timeout; the projectile then moves
            // with the anchor.
            if (targetAnchor != null)
            {
                projectile.transform.parent = targetAnchor;
            }
            
            if (destroy)
            {
                GameObject.Destroy(projectile.gameObject);
            }
        }

        private Vector3 GetPosition(object source)
        {
            if (source is Vector3)
            {
                return (Vector3)source;
            }

            var transform = GetTransform(source);
            if (transform != null)
            {
                return transform.position;
            }
            
            // A source that is none of the accepted types starts the projectile at the world
            // origin.
            return Vector3.zero;
        }

        private Transform GetTransform(object source)
        {

            Transform transform = null;
            
            if (source is Transform)
            {
                transform = (Transform)source;
            }
            else if (source is GameObject)
            {
                transform = ((GameObject)source).transform;
            }
            else if (source is Component)
            {
                transform = ((Component)source).transform;
            }
            
            return transform;
        }
    }
}
