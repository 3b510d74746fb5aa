/*
 * Card model for a spell during combat. Its stock comes from the combat manager's available
 * spells, not from the inventory the base class uses, and its price comes from the spell facade.
 * The combat manager is kept from construction and read on every stock query, so the count follows
 * the battle.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Facades;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Spells;
using Calnorex.Game.Models;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.UI.Parts.Cards.Decorators;
using Calnorex.Game.View;

namespace Calnorex.Game.UI.Parts.Cards
{
	public class CombatSpellCardModel : InventoryCardModel
	{
		private CombatManager combatManager;

		public CombatSpellCardModel (int itemCode, ViewDefinition viewDefinition, StockableCardMode viewMode, ButtonType button, CombatManager combatManager)
			: base (itemCode, viewDefinition, viewMode, button, 0)
		{
			this.combatManager = combatManager;
		}

		public override int CurrentStock {
			get {
				// Read live on each access, so spells used in the fight show up without rebuilding
				// the card.
				return combatManager.AvailableSpells.GetQuantity(ItemCode);
			}
		}

		public override List<ItemInfo> GetCosts() 
		{
			List<ItemInfo> list = new List<ItemInfo>();
			// The facade is fetched from the context on each call, and each call returns a new
			// one-entry list, so callers can change it without touching later results.
			list.Add(Context.Instance.GetObject<SpellFacade>("spellFacade").GetSpellBuyCost(ItemCode));
			return list;
		}
	}
}
