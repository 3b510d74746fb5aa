/*
 * Applies a status hit to one combat unit. It passes the target, the status result and an optional
 * playAnimation flag to the ApplyHit method of the status carried inside that result, and finishes
 * within one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Models.Units.Statuses;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Tasks.Combat {
	public class ApplyStatusHitSubTask : AbstractSubTask {
		// INICIALIZAÇÃO
		public ApplyStatusHitSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			CombatUnitController target = GetParameterValue<CombatUnitController>("target");
			StatusResult statusResult = GetParameterValue<StatusResult>("statusResult");
			// Leaving out playAnimation means true, so the hit animation plays by default.
			bool playAnimation = TryGetParameterValue<bool>("playAnimation", true);
	
			CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
			// The hit goes through the status object held by the result, not through a combat
			// manager resolver.
			statusResult.Status.ApplyHit(target, statusResult, playAnimation);

			yield return null;
		}
	}
}
