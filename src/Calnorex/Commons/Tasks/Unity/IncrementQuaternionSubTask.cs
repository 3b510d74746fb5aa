/*
 * Adds a rotation increment, given either as Euler angles or as a Quaternion, to a source
 * Quaternion and writes the sum to "result". Both rotations are converted to Euler angles, added
 * axis by axis and turned back into a Quaternion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class IncrementQuaternionSubTask : AbstractSubTask {
		public IncrementQuaternionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			// Get Parameters
			var source = GetParameterValue<Quaternion>("source");
			var increment = TryGetParameterValue<object>("increment", null);

			// With no increment, or an increment of any other type, "result" is not written at
			// all.
			if (increment != null) {
				Quaternion? incrementQ = null;
				if (increment is Vector3) {
					incrementQ = Quaternion.Euler((Vector3) increment);
				} else if (increment is Quaternion) {
					incrementQ = (Quaternion) increment;
				}

				if (incrementQ != null) {
					// For example, a source of (0, 90, 0) plus an increment of (0, 45, 0) gives
					// Euler (0, 135, 0). The angles are summed; the quaternions are not
					// multiplied.
					Quaternion result = Quaternion.Euler(source.eulerAngles + incrementQ.Value.eulerAngles);
					SetParameterValue("result", result);
				}
			}

			yield return null;
		}
	}
}
