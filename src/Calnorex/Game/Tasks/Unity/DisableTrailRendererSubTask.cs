/*
 * Task step that finds the first TrailRenderer under a source object, detaches it from its parent
 * and sets autodestruct. Unity then destroys it once its trail has no points left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Unity
{
    public class DisableTrailRendererSubTask : AbstractSubTask
    {

        public DisableTrailRendererSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            object source = GetParameterValue<object>("source");
            TrailRenderer trailRenderer = null;
            if (source is GameObject)
            {
                trailRenderer = (source as GameObject).GetComponentInChildren<TrailRenderer>();
            }
            else
            {
                // Any source that is not a GameObject is taken as a Component, and other types
                // give null from as and throw.
                trailRenderer = (source as Component).GetComponentInChildren<TrailRenderer>();
            }

            if (trailRenderer != null)
            {
                trailRenderer.transform.parent = null;
                trailRenderer.autodestruct = true;
            }


            yield return null;
        }
    }
}
