/*
 * Scales the buff's damage and critical bonuses by the share of HP the unit has lost.
 */
using UnityEngine;

namespace Calnorex.Game.Models.Units.Statuses
{
	public class MissingHPBuffStatus : Status
	{
		public MissingHPBuffStatus ()
		{
		}

		private float MissingHPRatio {
			get {
				// For an HpRatio of 0.25 this is 0.75, so a MaxDamageBonus of 20 becomes 15; a
				// unit at full health gets zero.
				return 1 - this.targetUnit.HpRatio;
			}
		}

		public override int MinDamageBonus {
			get {
				return (int)Mathf.Round (this.Definition.BuffDefinition.MinDamageBonus * MissingHPRatio);
			}
		}

		public override int MaxDamageBonus {
			get {
				return (int)Mathf.Round (this.Definition.BuffDefinition.MaxDamageBonus * MissingHPRatio);
			}
		}

		public override float CriticalBonus {
			get {
				return this.Definition.BuffDefinition.CriticalBonus * MissingHPRatio;
			}
		}
	}
}
