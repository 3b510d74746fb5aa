/*
 * Starts a camera shake from the "force" vector and an optional duration, then ends after one
 * frame without waiting for the shake to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Camera
{
    public class ShakeCameraSubTask : AbstractSubTask
    {
        public ShakeCameraSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            Vector3 force = GetParameterValue<Vector3>("force");
            float? duration = TryGetParameterValue<float?>("duration", null);

            // A missing duration still shakes and is passed on as null; only a duration of zero or
            // less skips the shake.
            if (!duration.HasValue || duration > 0.0f)
                DynamicCameraShaker.Create(force, duration);

            yield return null;
        }
    }
}
