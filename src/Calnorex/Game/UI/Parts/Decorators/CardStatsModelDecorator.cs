/*
 * Builds a fixed list of six unit stats as (name, icon, value) tuples. The values are read once
 * from the card model at construction, so later changes to the model are not shown.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.UI.Parts.Cards;

namespace Calnorex.Game.UI.Parts.Decorators
{
	public class CardStatsModelDecorator : ICardStatsModel
	{
		public CardStatsModelDecorator(UnitCardModel model)
		{
			Stats = new List<Tuple<string, string, string>>();

			AddStat ("Damage", "damageIcon", model.DamageRange);
			AddStat ("Health", "healthIcon", model.HP.ToString());
			AddStat ("PhysicalDefense", "defenseIcon", model.DamageReduction.ToString());
			AddStat ("MagicalDefense", "magicalDefenseIcon", model.MagicResistance.ToString());
			// Chances get a percent sign appended, so a CriticalChance of 15 shows as "15%". The
			// damage entry uses DamageRange unchanged.
			AddStat ("Critical", "criticalHitIcon", model.CriticalChance.ToString() + "%");
			AddStat ("Evasion", "evasionIcon", model.EvasionChance.ToString() + "%");
		}
		public List<Tuple<string, string, string>> Stats { get;private set; }

		private void AddStat(string name, string icon, string value)
		{
			Stats.Add(new Tuple<string, string, string>(name, icon, value));
		}
	}
}
