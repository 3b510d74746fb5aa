/*
 * Base trigger data for skills: GetTargetSquads returns a new empty list on each call, and
 * subclasses override it to name their targets.
 */
using Calnorex.Game.Combat;
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Skills
{
	public class SkillTriggerData
	{
		public SkillTriggerData ()
		{
		}

		public virtual List<Calnorex.Game.Combat.CombatSquad> GetTargetSquads (Attack attack)
		{
			return new List<CombatSquad> ();
		}
	}
}
