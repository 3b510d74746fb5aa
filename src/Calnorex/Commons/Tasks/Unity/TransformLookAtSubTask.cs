/*
 * Turns a source so that its forward axis points at a target, either at once or by slerping over
 * "rotationTime" seconds when "animated" is set. The target may be a Vector3 or any Transform,
 * GameObject or Component, and GetPosition reads it. The "mask" parameter chooses which axes of
 * the target point are kept; on a zero mask axis the source's own coordinate is used instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class TransformLookAtSubTask : AbstractSubTask {
		public TransformLookAtSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {			
			return false;
		}
		
		public override IEnumerator Update () {
			// Get Parameters
			var source = GetParameterValue<object>("source");
			var target = GetParameterValue<object>("target");
			var animated = TryGetParameterValue<bool>("animated", false);
			var rotationTime = TryGetParameterValue<float>("rotationTime", .2F);
			var mask = TryGetParameterValue<Vector3>("mask", Vector3.one);

			// Perform the logic
			Transform sourceTransform = GetTransform(source);
			
			if (sourceTransform != null) {
				Vector3 lookAtPos = GetPosition (target);
				// A resolved point of exactly zero skips the turn. This covers both unknown target
				// types and a target placed at the world origin.
				if (lookAtPos != Vector3.zero) {
					// For example, a mask of (1, 0, 1) replaces the target's y with the source's
					// y, so the source turns only around the vertical axis.
					lookAtPos.x = (mask.x == 0) ? sourceTransform.position.x : lookAtPos.x;
					lookAtPos.y = (mask.y == 0) ? sourceTransform.position.y : lookAtPos.y;
					lookAtPos.z = (mask.z == 0) ? sourceTransform.position.z : lookAtPos.z;

					var targetDirection = (lookAtPos - sourceTransform.position);
					if (animated && rotationTime > 0) {
						var elapsedTime = 0F;
						var sourceDirection = sourceTransform.forward;
						// Each frame sets forward to the slerp from the starting direction toward
						// the target at elapsed/rotationTime. With the default 0.2 s at 60 frames
						// per second that is about 12 steps. The assignment after the loop then
						// snaps forward to the exact direction.
						while (elapsedTime < rotationTime) {
							sourceTransform.forward = (Vector3.Slerp(sourceDirection, targetDirection, elapsedTime/rotationTime).normalized);
							elapsedTime += Time.deltaTime;
							yield return null;
						}
						sourceTransform.forward = targetDirection.normalized;
					} else {
						sourceTransform.forward = targetDirection.normalized;
					}

				}
			}
			yield return null;
		}

		/// <summary>
		/// Maps a Transform, GameObject or Component to its Transform; null and other types give
		/// null.
		/// </summary>
		private Transform GetTransform (object source) {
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

		/// <summary>
		/// Turns a Vector3, or the world position of a Transform, GameObject or Component, into a
		/// point. Anything else gives Vector3.zero, which Update treats as no target.
		/// </summary>
		private Vector3 GetPosition (object source) {
			Vector3 pos = Vector3.zero;
			if (source is Vector3) {
				pos = ((Vector3) source);
			} else if (source is Transform) {
				pos = ((Transform) source).position;
			} else if (source is GameObject) {
				pos = ((GameObject) source).transform.position;
			} else if (source is Component) {
				pos = ((Component) source).transform.position;
			}
			return pos;
		}
	}
}
