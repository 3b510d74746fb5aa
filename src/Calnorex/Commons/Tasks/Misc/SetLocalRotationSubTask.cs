/*
 * Sets the local rotation of a target's Transform from the "rotation" parameter, with
 * Quaternion.identity as the default. Update reads both parameters, resolves the target through
 * GetTransform, assigns the rotation and yields once. A target that resolves to no Transform is
 * left unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Misc {
	public class SetLocalRotationSubTask : AbstractSubTask {
		public SetLocalRotationSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return true;
		}

		public override IEnumerator Update () {
			// Get Parameters
			Object target = (Object) GetParameterValue("target");
			Quaternion rotation = TryGetParameterValue<Quaternion>("rotation", Quaternion.identity);

			// Perform the logic
			Transform targetTransform = GetTransform(target);
			if (targetTransform != null) {
				targetTransform.localRotation = rotation;
			}

			yield return null;
		}

		/// <summary>
		/// Resolves a Transform, GameObject or other Component to its Transform. Null or any other
		/// type gives null. A Transform passed as a Component would resolve to itself anyway.
		/// </summary>
		private Transform GetTransform (object source) {
			if (source == null) {
				return null;
			}
			Transform t = null;
			if (source is Transform) {
				t = (Transform) source;
			} else if (source is GameObject) {
				t = ((GameObject) source).transform;
			} else if (source is Component) {
				t = ((Component) source).transform;
			}
			return t;
		}
	}
}
