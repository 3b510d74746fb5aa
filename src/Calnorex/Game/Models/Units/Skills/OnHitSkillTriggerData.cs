/*
 * Carries the attack result of a hit to the skills it triggers; the target list stays the base
 * class's empty list.
 */
using Calnorex.Game.Combat;

namespace Calnorex.Game.Models.Units.Skills
{
	public class OnHitSkillTriggerData : SkillTriggerData
	{
		public OnHitSkillTriggerData (AttackResult attackResult)
		{
			this.AttackResult = attackResult;
		}

		public AttackResult AttackResult { get; private set; }
	}
}
