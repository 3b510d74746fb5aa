/*
 * An attack skill whose view step has the combat manager's voiceover announce a weather attack,
 * then passes the result and targets to the attack resolver's view animation.
 */
using Calnorex.Game.Combat;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;

using Calnorex.Commons.Injection;

namespace Calnorex.Game.Models.Units.Skills
{
	public class WeatherAttackSkill : AttackSkill
	{
		public WeatherAttackSkill ()
			: base ()
		{
		}

		protected override TaskStatus PerformViewAttack (AttackResult result, List<Calnorex.Game.Combat.CombatSquad> targetSquads, SkillTriggerData triggerData)
		{
			if (result != null) {
				CombatManager combatManager = Context.Instance.GetObject<CombatManager> ("combatManager");
				combatManager.Voiceover.WeatherAttackStarted ();

				return combatManager.AttackResolver.PerformViewAttack (result, targetSquads);
			}

			// With no result, nothing is announced or played, and null is returned instead of a
			// task status.
			return null;
		}
	}
}
