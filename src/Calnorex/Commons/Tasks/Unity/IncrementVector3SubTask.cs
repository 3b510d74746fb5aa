/*
 * Adds "increment" to "source" component by component and stores the sum in "result". For example,
 * (1, 2, 3) plus (0, 1, -1) gives (1, 3, 2).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class IncrementVector3SubTask : AbstractSubTask {
		public IncrementVector3SubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			// Get Parameters
			var source = GetParameterValue<Vector3>("source");
			var increment = GetParameterValue<Vector3>("increment");
			var result = source + increment;
			SetParameterValue("result", result);

			yield return null;
		}
	}
}
