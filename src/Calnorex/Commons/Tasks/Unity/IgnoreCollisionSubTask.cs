/*
 * Makes the physics engine ignore collisions between the colliders of two objects. Update reads
 * the optional "first" and "last" objects and resolves each one through GetCollider. It calls
 * Physics.IgnoreCollision only when both give a collider, so a missing object or collider leaves
 * physics unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class IgnoreCollisionSubTask : AbstractSubTask {

		public IgnoreCollisionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			// Get parameters
			Object first = TryGetParameterValue<Object>("first", null);
			Object last = TryGetParameterValue<Object>("last", null);

			// Perform the logic
			Collider firstCollider = GetCollider(first);
			Collider lastCollider = GetCollider(last);
			if (firstCollider != null && lastCollider != null) {
				Physics.IgnoreCollision(firstCollider, lastCollider);
			}

			yield return null;
		}

		/// <summary>
		/// Resolves a GameObject or Component to its Transform. It takes a Collider on that object
		/// or, failing that, the first one found below it. Null and other types give null.
		/// </summary>
		public Collider GetCollider(UnityEngine.Object obj) {
			Transform sourceTransform = null;
			if (obj is GameObject) {
				sourceTransform = (obj as GameObject).transform;
			} else if (obj is Component) {
				sourceTransform = (obj as Component).transform;
			}

			Collider collider = null;
			if (sourceTransform != null) {
				collider = sourceTransform.GetComponent<Collider>();
				if (collider == null) {
					collider = sourceTransform.GetComponentInChildren<Collider>();
				}
			}
			return collider;
		}
	}
}
