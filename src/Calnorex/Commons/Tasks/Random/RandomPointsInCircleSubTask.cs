/*
 * Generates random points in a circle and writes them to the "output" parameter. Update reads
 * count, radius, normal and center, defaulting to 1, 1.0, Vector3.up and Vector3.zero. It passes
 * them to RandomUtils.Default.RandomsInCircle, then yields once.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Tasks.Parameter;
using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Tasks.Random
{
	public class RandomPointsInCircleSubTask : AbstractSubTask
	{
		public RandomPointsInCircleSubTask(Dictionary<string, ITaskParameter> parameters):base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			int count = TryGetParameterValue<int>("count", 1);
			float rad = TryGetParameterValue<float>("radius", 1.0f);
			Vector3 normal = TryGetParameterValue<Vector3>("normal", Vector3.up);
			Vector3 center = TryGetParameterValue<Vector3>("center", Vector3.zero);
			SetParameterValue("output", RandomUtils.Default.RandomsInCircle(count, center, normal, rad, 0.0f));
			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}
	}
}
