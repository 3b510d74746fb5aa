/*
 * Puts one combat unit into its idle state, with an optional blending time that defaults to 0. The
 * target may be a CombatUnitController, or a CombatSquad whose UnitController is used.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Combat;
using UnityEngine;

namespace Calnorex.Game.Tasks.Combat {
	public class IdleUnitSubTask : AbstractSubTask {
		// INICIALIZAÇÃO
		public IdleUnitSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return false;
		}

		public override IEnumerator Update () {
			object target = GetParameterValue<object>("target");
			float blendingTime = TryGetParameterValue<float>("blendingTime", 0f);

			CombatUnitController targetController = null;

			if (target is CombatUnitController) {
				targetController = target as CombatUnitController;
			} else if (target is CombatSquad) {
				targetController = (target as CombatSquad).UnitController;
			}

			// Any other target type, or null, does nothing, and the subtask still ends after one
			// yield.
			if (targetController != null) {
				targetController.Idle(blendingTime);
			}

			yield return null;
		}
	}
}
