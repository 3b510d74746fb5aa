/*
 * Runs a single shake on a target taken from the "target" parameter. If no shakeable is found
 * there, it falls back to the camera from CameraControllerProxy. Update reads force and an
 * optional duration, then yields once.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Calnorex.Game.Tasks.Combat {
	public class ShakeCameraSubTask : Calnorex.Commons.Tasks.AbstractSubTask {

		public ShakeCameraSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters) : base(parameters) {
		}

		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update () {
			IShakeable target = GetShakeable (TryGetParameterValue<object>("target", null));
			if (target == null) {
				target = GetShakeable(CameraControllerProxy.Instance.GetCamera());
			}

			if (target != null) {
				Vector3 force = GetParameterValue<Vector3>("force");
				// A missing duration becomes -1, which shakes with a null duration. A duration of
				// 0 skips the shake, and any other value is passed through.
				float duration = TryGetParameterValue<float>("duration", -1);
				if (duration != 0) {
					if (duration == -1) {
						target.DoShake(force, null);
					} else {
						target.DoShake(force, duration);
					}
				}
			}

			yield return null;
		}

		/// <summary>
		/// Returns an IShakeable source as it is. For a Transform, GameObject or Component,
		/// searches that object and its children. Anything else, null included, gives null.
		/// </summary>
		private IShakeable GetShakeable(object source) {
			if (source is IShakeable) {
				return (IShakeable)source;
			}

			Transform transform = null;
			if (source is Transform) {
				transform = (Transform)source;
			} else if (source is GameObject) {
				transform = ((GameObject)source).transform;
			} else if (source is Component) {
				transform = ((Component)source).transform;
			}

			if (transform != null) {
				return transform.GetComponentInChildren(typeof(IShakeable)) as IShakeable;
			}

			return null;
		}

	}
}
