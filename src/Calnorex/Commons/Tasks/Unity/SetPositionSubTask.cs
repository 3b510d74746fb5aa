/*
 * Moves the "target" Transform to the "to" point, in world space by default. When "local" is true
 * the point is relative to the parent: with an unrotated, unscaled parent at (10, 0, 0), a "to" of
 * (1, 0, 0) ends at world (11, 0, 0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class SetPositionSubTask : AbstractSubTask {

		public SetPositionSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return true;
		}

		public override IEnumerator Update () {
			Transform target = GetParameterValue<Transform>("target");
			Vector3 to = GetParameterValue<Vector3>("to");
			bool local = TryGetParameterValue("local", false);

			if (local) {
				target.localPosition = to;
			} else {
				target.position = to;
			}

			yield return null;
		}
	}
}
