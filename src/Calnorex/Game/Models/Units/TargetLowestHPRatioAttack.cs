/*
 * An attack that picks the target squad whose unit has the lowest HP ratio.
 */
using System.Collections.Generic;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Models.Units
{
	public class TargetLowestHPRatioAttack : Attack
	{
		public TargetLowestHPRatioAttack ()
			: base ()
		{
		}

		/// <summary>
		/// The strict less-than keeps the earliest squad on ties, and the list must hold at least
		/// one squad because targets[0] is read first.
		/// </summary>
		protected override CombatSquad SelectTarget (List<CombatSquad> targets)
		{
			CombatSquad target = targets [0];
			foreach (CombatSquad t in targets) {
				if (t.SquadUnit.HpRatio < target.SquadUnit.HpRatio) {
					target = t;
				}
			}

			return target;
		}
	}
}
