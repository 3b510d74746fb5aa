/*
 * Reads a count, rectangle size, orientation and center from the task's parameters, defaulting to
 * 1, a unit square, no rotation and the origin, asks the shared random helper for that many points
 * in the rectangle, and stores the result under "output".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Randoms;

namespace Calnorex.Commons.Tasks.Random
{
    public class RandomPointsInRectSubTask : AbstractSubTask
    {
        public RandomPointsInRectSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override IEnumerator Update()
        {
            int count = TryGetParameterValue<int>("count", 1);
            Vector2 size = TryGetParameterValue<Vector2>("size", Vector2.one);
            Quaternion orientation = TryGetParameterValue<Quaternion>("orientation", Quaternion.identity);
            Vector3 center = TryGetParameterValue<Vector3>("center", Vector3.zero);

            SetParameterValue("output", RandomUtils.Default.RandomsInRect(count, orientation, center, size));
            // Yields once, so the whole job finishes in a single step.
            yield return null;
        }

        public override bool AtOnce()
        {
            return true;
        }
    }
}
