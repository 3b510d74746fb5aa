/*
 * Turns a source unit's view to face a target over several frames, at an angular speed that
 * defaults to 240 degrees per second. The source may be an ActorViewController or a
 * CombatUnitController. The target may be a Vector3, an ActorViewController or a
 * CombatUnitController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Tasks.Combat {
	public class LookAtUnitTask : AbstractSubTask {
		// INICIALIZAÇÃO
		public LookAtUnitTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return false;
		}

		public override IEnumerator Update () {
			object source = GetParameterValue<object>("source");
			object target = GetParameterValue<object>("target");
			float speed = TryGetParameterValue<float>("speed", 240);

			Transform sourceTransform;
			if (source is ActorViewController) {
				sourceTransform = (source as ActorViewController).transform;
			} else {
				sourceTransform = (source as CombatUnitController).viewController.transform;
			}

			Vector3 targetPos = Vector3.zero;
			if (target is Vector3) {
				targetPos = (Vector3) target;
			} else if (target is ActorViewController) {
				targetPos = (target as ActorViewController).transform.position;
			} else {
				targetPos = (target as CombatUnitController).viewController.transform.position;
			}

			// A target exactly at the world origin counts as no target, so no rotation happens.
			if (targetPos != Vector3.zero) {
				Vector3 from = sourceTransform.forward;
				Vector3 to = Vector3.Normalize(targetPos - sourceTransform.position);

				// arc is the angle in degrees between the current forward and the direction to the
				// target. For example, facing +x with the target along +z gives acos(0) = 90
				// degrees, which takes about 0.375 s at 240 degrees per second.
				float arc = 180 / Mathf.PI * Mathf.Abs(Mathf.Acos(Vector3.Dot(from, to)));

				float deg = 0; // keeps track of how far along the arc we are.
				while (deg < arc) {
					sourceTransform.forward = Vector3.Slerp(from, to, Mathf.Clamp01(deg / arc));
					yield return null;
					deg += Time.deltaTime * speed;
				}

				// After the loop, forward is set exactly to the target direction, because the last
				// slerp step can stop short of it.
				sourceTransform.forward = to;
			}
		}
	}
}
