/*
 * Finds one unit's hit result inside an attack result. The target may be a Unit, a CombatSquad or
 * a CombatUnitController; the last two are reduced to their squad Unit. That unit then keys into
 * attackResult.Hit to produce "hitResult".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Tasks.Combat {
	public class GetUnitHitResultSubTask : AbstractSubTask {
		// INICIALIZAÇÃO
		public GetUnitHitResultSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return false;
		}

		public override IEnumerator Update() {
			AttackResult attackResult = GetParameterValue<AttackResult>("attackResult");
			object target = GetParameterValue<object>("target");
			
			Unit targetUnit = null;

			if (target is Unit) {
				targetUnit = target as Unit;
			} else if (target is CombatSquad) {
				targetUnit = (target as CombatSquad).SquadUnit;
			} else if (target is CombatUnitController) {
				targetUnit = (target as CombatUnitController).Squad.SquadUnit;
			}

			// Any other target type leaves targetUnit null, so "hitResult" is not written.
			if (targetUnit != null) {
				SetParameterValue("hitResult", attackResult.Hit[targetUnit]);
			}

			yield return null;
		}
	}
}
