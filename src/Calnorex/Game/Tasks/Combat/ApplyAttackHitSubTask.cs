/*
 * Resolves an attack hit on one combat unit. It reads the target controller, the attack result and
 * an optional playAnimation flag. It then passes them to the AttackResolver of the combatManager
 * fetched from the injection context, and finishes within one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

using Calnorex.Game.Combat;

namespace Calnorex.Game.Tasks.Combat {
	public class ApplyAttackHitSubTask : AbstractSubTask {
		// INICIALIZAÇÃO
		public ApplyAttackHitSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			CombatUnitController target = GetParameterValue<CombatUnitController>("target");
			AttackResult attackResult = GetParameterValue<AttackResult>("attackResult");
			// playAnimation defaults to true when the parameter is absent, so the hit animation
			// plays unless it is turned off.
			bool playAnimation = TryGetParameterValue<bool>("playAnimation", true);
	
			CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
			combatManager.AttackResolver.AttackHit(target, attackResult, playAnimation);

			yield return null;
		}
	}
}
