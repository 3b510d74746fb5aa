/*
 * Holds one summon ball offer for the summon balls popup: code, name, rarity and cost are fixed at
 * construction, while Locked and the territory requirement stay writable.
 */
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils;
using Calnorex.Game.Models.Capabilities.Rarities;

public class SummonBallInfo {

		public SummonBallInfo(int code, string name, RarityCategory rarity, ItemInfo cost, bool locked, int requieredTerritories) {
				Code = code;
				Name = name;
				Rarity = rarity;
				Cost = cost;
				Locked = locked;
				RequieredTerritories = requieredTerritories;
		}

		public int Code {
				get;
				private set;
		}

		public string Name {
				get;
				private set;
		}

		public RarityCategory Rarity {
				get;
				private set;
		}

		public ItemInfo Cost {
				get;
				private set;
		}

		/// <summary>
		/// Locked decides both where the slot is ordered in the popup and whether its buy button
		/// appears.
		/// </summary>
		public bool Locked {
				get;
				set;
		}

		public int RequieredTerritories {
				get;
				set;
		}
}
