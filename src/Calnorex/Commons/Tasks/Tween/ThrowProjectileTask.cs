/*
 * Moves a projectile along an arc over totalTime seconds, one step per frame as a coroutine.
 * Ground progress is a linear lerp from source to target. A height offset is added on top, rising
 * to maxHeight at the halfway point and falling back to zero. The offset points along the
 * direction perpendicular to the source-to-target line, tilted toward world up. At the end the
 * projectile is snapped onto the target and optionally destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity.Extensions;
using EZ = Calnorex.Commons.Utils.View.Easing;

namespace Calnorex.Commons.Tasks.Tween
{
    public class ThrowProjectileTask : AbstractSubTask
    {
        public ThrowProjectileTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            var targetPosition = TryGetParameterValue<Vector3>("target", Vector3.zero);
            var sourcePosition = GetParameterValue<Vector3>("source");
            var totalTime = GetParameterValue<float>("totalTime");
            var maxHeight = GetParameterValue<float>("maxHeight");
            var projectile = GetParameterValue<Transform>("projectile");
            // Orientation along the path is on unless the parameter turns it off.
            var orient = TryGetParameterValue("orient", true);
            var destroy = TryGetParameterValue("destroy", false);
			

            var prevPosition = sourcePosition;
            projectile.position = sourcePosition;

            float elapsedTime = 0;
            while (elapsedTime < totalTime)
            {
				// Read again every frame, so an anchor set or moved during the flight redirects
				// the arc's end point.
				var targetAnchor = TryGetParameterValue("targetAnchor", (Transform)null);
				targetPosition = targetAnchor != null ? targetAnchor.position : targetPosition;				
				
                var t = Mathf.Min(elapsedTime / totalTime, 1f);                
                var currentPosition = Vector3.Lerp(sourcePosition, targetPosition, t);
                
                float currentHeight;

                // The tween input is 2t on the way up and 2(1-t) on the way down, so the curve is
                // mirror-symmetric. For example, t=0.25 and t=0.75 both feed 0.5, and t=0.5 feeds
                // 1 for the peak.
                if (t < 0.5f)
                {
                    currentHeight = EZ.Tween(0, maxHeight, (2 * t), EZ.Float.EaseOutQuad);
                }
                else
                {
                    currentHeight = EZ.Tween(0, maxHeight, (2 * (1 - t)), EZ.Float.EaseOutQuad);
                }

                var normal = targetPosition - sourcePosition;
                // OrthoNormalize makes normal a unit vector and turns up into the unit vector
                // perpendicular to it. So the arc rises at right angles to the flight line in the
                // plane containing world up.
                var up = normal + Vector3.up;                

                Vector3.OrthoNormalize(ref normal, ref up);                

                currentPosition += up * currentHeight; 
                                
                if (orient && !currentPosition.Approximately(prevPosition))
                {
                    projectile.forward = Vector3.Normalize(currentPosition - prevPosition);
                } 
                projectile.position = currentPosition;

                prevPosition = currentPosition;

                elapsedTime += Time.deltaTime;
                yield return null;
            }
            // The loop exits before t reaches exactly 1, so this final assignment places the
            // projectile on the target.
            projectile.position = targetPosition;
            if (destroy)
            {
                GameObject.Destroy(projectile.gameObject);
            }
        }
    }
}
