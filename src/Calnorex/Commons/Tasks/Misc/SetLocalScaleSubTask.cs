/*
 * Sets a target's local scale from a "scale" parameter that may hold either a Vector3 or a plain
 * number. Update resolves the target to a Transform, then reads "scale" as a Vector3. Only when
 * that read gives zero does it read "scale" again as an untyped object and treat it as a uniform
 * factor. With neither form present the scale is reset to one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Tasks.Misc {
	public class SetLocalScaleSubTask : AbstractSubTask {
		public SetLocalScaleSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return true;
		}

		public override IEnumerator Update () {
			// Get Parameters
			object target = GetParameterValue<object>("target");
			Transform targetTransform = GetTransform(target);

			// Perform the logic
			if (targetTransform != null) {
				Vector3 scaleVector = TryGetParameterValue("scale", Vector3.zero);
				object scaleObject = null;
				// A zero vector counts as no Vector3 value, which is what sends the read to the
				// untyped form.
				if (scaleVector == Vector3.zero) {
					scaleObject = TryGetParameterValue<object>("scale", null);
				}

				Vector3 localScale = Vector3.one;
				if (scaleVector == Vector3.zero && scaleObject == null) {
					localScale = Vector3.one;
				} else if (scaleVector != Vector3.zero) {
					localScale = scaleVector;
				} else { // scale is a number
					// The object's text is converted to a float and applied to every axis, so a
					// value of 2 gives a scale of (2, 2, 2).
					localScale = Vector3.one * scaleObject.ToString().ConvertTo<float>();
				}

				targetTransform.localScale = localScale;
			}

			yield return null;
		}

		/// <summary>
		/// Maps a Transform, GameObject or Component to its Transform; null or any other type gives
		/// null.
		/// </summary>
		private Transform GetTransform (object source) {
			if (source == null) {
				return null;
			}
			if (source is Transform) {
				return (Transform) source;
			} else if (source is GameObject) {
				return ((GameObject) source).transform;
			} else if (source is Component) {
				return ((Component) source).transform;
			}
			return null;
		}
	}
}
