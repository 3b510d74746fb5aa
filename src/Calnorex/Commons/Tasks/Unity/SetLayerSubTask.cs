/*
 * Passes a GameObject, given directly or through its Transform, to SetLayerRecursively together
 * with the layer name from the required "layer" parameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Tasks.Unity {
	public class SetLayerSubTask : AbstractSubTask {
		public SetLayerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update() {
			// Get parameters
			object target = TryGetParameterValue<object>("target", null);
			string layer = GetParameterValue<string>("layer");

			// Perform the logic
			if (target != null) {
				GameObject targetGO = null;
				// Only GameObject and Transform are handled here; a null target and other
				// Components such as a Renderer leave layers unchanged.
				if (target is GameObject) {
					targetGO = (GameObject) target;
				} else if (target is Transform) {
					targetGO = ((Transform) target).gameObject;
				}
				if (targetGO != null) {
					targetGO.SetLayerRecursively(layer);
				}
			}

			yield return null;
		}
	}
}
