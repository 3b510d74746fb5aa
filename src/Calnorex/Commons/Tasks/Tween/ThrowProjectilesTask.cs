/*
 * Flies several projectiles along arcs at once, sharing one timer and one height curve. Projectile
 * i travels from sources[i] to targets[i] with the same arc shape as the single-projectile throw.
 * The loop runs over projectiles.Length, so the sources and targets arrays must have at least that
 * many entries. There are no anchors, no final snap onto the targets and no destroy step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity.Extensions;
using EZ = Calnorex.Commons.Utils.View.Easing;

namespace Calnorex.Commons.Tasks.Tween
{
    public class ThrowProjectilesTask : AbstractSubTask
    {
        public ThrowProjectilesTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            var targetPositions = GetParameterValue<Vector3[]>("targets");
            var sourcePositions = GetParameterValue<Vector3[]>("sources");
            var totalTime = GetParameterValue<float>("totalTime");
            var maxHeight = GetParameterValue<float>("maxHeight");
            var projectiles = GetParameterValue<Transform[]>("projectiles");

            // Per-projectile copy of the last position, used only to derive each projectile's
            // facing.
            var prevPositions = sourcePositions.ToList();

            float elapsedTime = 0;            
            for (int i = 0; i < projectiles.Length; i++)
            {
                projectiles[i].position = sourcePositions[i];
            }

            while (elapsedTime < totalTime)
            {
                // Computed once per frame and shared, so all projectiles peak at the same moment
                // regardless of distance.
                var t = Mathf.Min(elapsedTime / totalTime, 1f);

                float currentHeight;

                if (t < 0.5f)
                {
                    currentHeight = EZ.Tween(0, maxHeight, (2 * t), EZ.Float.EaseOutQuad);
                }
                else
                {
                    currentHeight = EZ.Tween(0, maxHeight, (2 * (1 - t)), EZ.Float.EaseOutQuad);
                }

                for (int i = 0; i < projectiles.Length; i++)
                {
                    var currentPosition = Vector3.Lerp(sourcePositions[i], targetPositions[i], t);
                    // Each projectile gets its own perpendicular, so arcs of different headings
                    // rise at right angles to their own flight lines.
                    var normal = targetPositions[i] - sourcePositions[i];
                    var up = normal + Vector3.up;
                        
                    Vector3.OrthoNormalize(ref normal, ref up);
                    currentPosition += up * currentHeight;
                    
                    
                    // Skips reorienting a projectile that did not move this frame.
                    if (!currentPosition.Approximately(prevPositions[i])) 
                    {
                        projectiles[i].forward = Vector3.Normalize(currentPosition - prevPositions[i]);
                    }
                    
                    projectiles[i].position = currentPosition;
                    prevPositions[i] = currentPosition;
                    
                }

                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }
    }
}
