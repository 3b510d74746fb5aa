/*
 * Damage over time shared by the bleed, burn and poison statuses. Apply rolls damage, applies it
 * to the unit model at once and builds a view task. PreformApplyTask later plays that task and
 * then runs the kill-reward and damage-trigger checks. OnApplyHit shows the stored damage as a hit
 * on the unit controller.
 */
using System.Collections;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Injection;
using Calnorex.Game.Combat;
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Statuses
{
	public class DamageOverTimeStatus : Status
	{
		public DamageOverTimeStatus ()
			: base ()
		{
		}
		/// <summary>
		/// MinApplyValue and MaxApplyValue must both be set, because .Value on an empty nullable
		/// throws. The rolled value goes through the target's resistances at multiplier 1 before
		/// the model loses HP, so the result holds the damage actually dealt.
		/// </summary>
		public override StatusResult Apply ()
		{
			int damage = CombatRandomService.Between (Definition.MinApplyValue.Value, Definition.MaxApplyValue.Value);
			damage = Attack.GetDamageWResistances (this.targetUnit, damage, 1f, Definition.DamageTypes);
			this.targetUnit.ReceiveDamage (damage);
			this.targetUnit.squad.HitViewStarted (damage);
			StatusResult result = new StatusResult (this, damage);

			ITask applyTask = CreateApplyTask (result);
			result.ApplyTask = applyTask;

			return result;
		}

		private ITask CreateApplyTask (StatusResult statusResult)
		{
			return this.taskConfiguredManager.Create (Definition.ApplyTask, CombatUnitController.AND (statusResult, this.targetUnit.squad.UnitController, this.targetUnit.squad.UnitController.viewController));
		}

		/// <summary>
		/// Kill rewards are checked only after the view task finishes, and damage skill triggers
		/// run only for positive damage, built as a single successful hit on the target.
		/// </summary>
		public override IEnumerator PreformApplyTask (StatusResult result)
		{
			TaskStatus taskStatus = this.taskManager.Execute (result.ApplyTask, "Combat");
			while (!taskStatus.Completed) {
				yield return null;
			}
			yield return combatManager.SkillsManager.StartCoroutine (combatManager.AttackResolver.CheckShogunKillRewards ());

			if (result.ApplyValue > 0) {
				Dictionary<Unit,HitResult> hits = new Dictionary<Unit, HitResult> ();
				HitResult hit = new HitResult ();
				hit.Succeded = true;
				hit.Damage = result.ApplyValue;
				hits [this.targetUnit] = hit;
				yield return combatManager.SkillsManager.StartCoroutine (combatManager.AttackResolver.CheckDamageSkillTriggers (hits));
			}

		}

		/// <summary>
		/// Builds a successful hit carrying the applied value, so the controller plays it with the
		/// status's damage types.
		/// </summary>
		protected override void OnApplyHit (CombatUnitController target, StatusResult hitResult, bool playAnimation)
		{
			HitResult hit = new HitResult ();
			hit.Succeded = true;
			hit.Damage = hitResult.ApplyValue;
			target.GetHit (hit, this.Definition.DamageTypes, true, null, playAnimation);
		}
	}
}
