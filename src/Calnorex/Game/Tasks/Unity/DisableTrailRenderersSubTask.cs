/*
 * Task step that, for each object in the "sources" array, finds the first TrailRenderer below it,
 * unparents it and sets autodestruct so Unity removes it after its points are gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Unity
{
    public class DisableTrailRenderersSubTask : AbstractSubTask
    {

        public DisableTrailRenderersSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            object[] objects = GetParameterValue<object[]>("sources");
            // Declared outside the loop but reassigned on every pass, so one source's renderer
            // never carries over to the next.
            TrailRenderer trailRenderer = null;

            foreach (object source in objects)
            {
                if (source is GameObject)
                {
                    trailRenderer = (source as GameObject).GetComponentInChildren<TrailRenderer>();
                }
                else
                {
                    // Anything that is not a GameObject is treated as a Component, and null or
                    // other types throw.
                    trailRenderer = (source as Component).GetComponentInChildren<TrailRenderer>();
                }
                
                if (trailRenderer != null)
                {
                    trailRenderer.transform.parent = null;
                    trailRenderer.autodestruct = true;
                }
            }


            yield return null;
        }
    }
}
