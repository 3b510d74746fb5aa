/*
 * Multiplies "source" by "value" axis by axis and stores the result in "result". For example, (2,
 * 3, 4) times (0.5, 1, 2) gives (1, 3, 8). This is a per-component product, not a dot or cross
 * product.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class MultiplyVector3SubTask : AbstractSubTask {
		public MultiplyVector3SubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			// Get Parameters
			var source = GetParameterValue<Vector3>("source");
			var value = GetParameterValue<Vector3>("value");
			var result = new Vector3(source.x * value.x, source.y * value.y, source.z * value.z);
			SetParameterValue("result", result);

			yield return null;
		}
	}
}
