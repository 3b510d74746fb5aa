using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Mediators;
using Calnorex.Commons.Metrics;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Models.Views.Mesh;
using Calnorex.Commons.Models.Views.Modifiers;
using Calnorex.Commons.Mvc.Events;
using Calnorex.Commons.Settings;
using Calnorex.Commons.UI.Widgets;
using Calnorex.Commons.UI.Widgets.Paginating;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Extensions;
using Calnorex.Commons.View.Services;
using Calnorex.Game.Facades;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Spells;
using Calnorex.Game.Models;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Actions;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Combat.HeroAbilities;
using Calnorex.Game.Models.Combat.Hits;
using Calnorex.Game.Models.Combat.Records;
using Calnorex.Game.Models.Equipment;
using Calnorex.Game.Models.Equipment.Definitions;
using Calnorex.Game.Models.Inventories;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Models.Resources;
using Calnorex.Game.Models.Resources.Definitions;
using Calnorex.Game.Models.Traps.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Models.WarBuildings;
using Calnorex.Game.Models.WarBuildings.Definitions;
using Calnorex.Game.Settings;
using Calnorex.Game.Settings.Borders;
using Calnorex.Game.Settings.Buildings.Definitions;
using Calnorex.Game.Settings.Equipment;
using Calnorex.Game.Settings.Globals;
using Calnorex.Game.Settings.I18n;
using Calnorex.Game.Settings.Sounds;
using Calnorex.Game.Settings.Spells;
using Calnorex.Game.Settings.Traps;
using Calnorex.Game.Settings.Tutorial;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Settings.WarGlobals;
using Calnorex.Game.UI.Components;
using Calnorex.Game.UI.Parts.Alerts;
using Calnorex.Game.UI.Parts.BaseCombat;
using Calnorex.Game.UI.Parts.Cards.Decorators;
using Calnorex.Game.UI.Parts.Combat;
using Calnorex.Game.UI.Parts.Combat.Portraits;
using Calnorex.Game.UI.Presenters;
using Calnorex.Game.View;
using Calnorex.Game.View.Transformers;
using Calnorex.Game.View.Transformers.Base;
using Calnorex.Game.View.Utils;

namespace Calnorex.Game.UI.Parts.Cards
{
	/// <summary>
	/// Spell card used inside a battle, so stock comes from the combat manager's available spells
	/// rather than the player's inventory. The base receives 0 as its last argument.
	/// </summary>
	public class CombatSpellCardModel : InventoryCardModel
	{
		private CombatManager combatManager;

		public CombatSpellCardModel (int itemCode, ViewDefinition viewDefinition, StockableCardMode viewMode, ButtonType button, CombatManager combatManager)
			: base (itemCode, viewDefinition, viewMode, button, 0)
		{
			this.combatManager = combatManager;
		}

		/// <summary>
		/// Read live on every access, so the card reflects spells spent during the battle without
		/// rebuilding the model.
		/// </summary>
		public override int CurrentStock {
			get {
				return combatManager.AvailableSpells.GetQuantity(ItemCode);
			}
		}

		/// <summary>
		/// Returns a fresh single-entry list on each call; callers that cache it, like the cost
		/// decorator, will not see later price changes.
		/// </summary>
		public override List<ItemInfo> GetCosts() 
		{
			List<ItemInfo> list = new List<ItemInfo>();
			// The spell facade is resolved by name from the context on every call, so it must be
			// registered as "spellFacade" before any card asks for costs.
			list.Add(Context.Instance.GetObject<SpellFacade>("spellFacade").GetSpellBuyCost(ItemCode));
			return list;
		}
	}
}
