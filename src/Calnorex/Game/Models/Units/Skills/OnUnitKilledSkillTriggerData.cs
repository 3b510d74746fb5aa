/*
 * Trigger data for a killing attack, whose only target for the triggered skill is the squad on the
 * attack's From side.
 */
using Calnorex.Game.Combat;
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Skills
{
	public class OnUnitKilledSkillTriggerData : SkillTriggerData
	{
		public OnUnitKilledSkillTriggerData (AttackResult attackResult)
		{
			this.AttackResult = attackResult;
		}

		public AttackResult AttackResult { get; private set; }

		/// <summary>
		/// The attack argument is ignored, and every call returns a new list with exactly one
		/// entry, AttackResult.From.squad.
		/// </summary>
		public override List<Calnorex.Game.Combat.CombatSquad> GetTargetSquads (Attack attack)
		{
			List<Calnorex.Game.Combat.CombatSquad> squads = new List<CombatSquad> ();
			squads.Add (AttackResult.From.squad);
			return squads;
		}
	}
}
