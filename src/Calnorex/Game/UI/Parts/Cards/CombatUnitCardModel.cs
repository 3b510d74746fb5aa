/*
 * Unit card for combat that replaces the base stock and cost rules. Stock is the combat manager's
 * available army for this item code. The cost is the unit's buy price, returned as a one-entry
 * list.
 */
using System.Collections.Generic;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Facades;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Trades;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.UI.Parts.Cards.Decorators;

namespace Calnorex.Game.UI.Parts.Cards
{
	public class CombatUnitCardModel : UnitCardModel
	{
		private CombatManager combatManager;

		public CombatUnitCardModel (UnitDefinition unitDefinition, ViewDefinition viewDefinition, Team unitTeam, ButtonType button, StockableCardMode viewMode, CombatManager combatManager)
			: base(unitDefinition, viewDefinition, unitTeam, button, viewMode, false, 0)
		{
			this.combatManager = combatManager;
		}

		public override int CurrentStock {
			get {
				// Queried each time, so changes to the available army during the battle show up
				// without rebuilding the card.
				return combatManager.AvailableArmy.GetQuantity(ItemCode);
			}
		}

		public override List<ItemInfo> GetCosts()
		{
			List<ItemInfo> list = new List<ItemInfo>();
			// Each call returns a new list that holds only the buy cost from UnitFacade.
			list.Add(UnitFacade.GetUnitBuyCost(ItemCode));
			return list;
		}
	}
}
