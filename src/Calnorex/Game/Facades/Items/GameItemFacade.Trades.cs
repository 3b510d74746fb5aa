using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Results;

namespace Calnorex.Game.Facades.Items
{
	/// <summary>
	/// What the game's item facade tells of the economy: stock held and storages, what buying
	/// and speeding up cost, the level a lock asks, and, when an interaction cannot be paid, the
	/// alerts that offer what is missing.
	/// </summary>
	public partial class GameItemFacade
	{
		protected IStockService StockService { get; set; }

		protected GameCommandFacade CommandFacade { get; set; }

		protected override ICanDoItResult FindRequirements (ITradeValue cost, IOperationContext context)
		{
			return CommandFacade.FindRequirements (cost, context);
		}

		protected override ICanDoItResult FindRoom (ITradeValue reward)
		{
			return CommandFacade.CanAddToStock (TradeService.GetTradeValues<StockTradeValue> (reward));
		}

		/// <summary>
		/// A full storage goes to the storage alert; what is missing, to the alerts that offer it.
		/// </summary>
		protected override void NotifyMissingRequirements (ICanDoItResult result, AbstractPostponementCommandDelegate retry, AbstractPostponementCommandDelegate cancel)
		{
			if (result is InsufficientStorageResult) {
				CommandFacade.NotifyFullStorage (((InsufficientStorageResult)result).Storage);
			} else {
				CommandFacade.NotifyMissingRequirements (result, retry);
			}
		}

		public int GetItemStockQuantityByCode (int code)
		{
			return StockService.GetQuantity (code);
		}

		public int GetStorageFullCapacity (string storageName)
		{
			return StockService.GetStorageFullCapacity (storageName);
		}

		public int GetStorageUsedCapacity (string storageName)
		{
			return StockService.GetStorageUsedCapacity (storageName);
		}

		public string GetStorageNameByStockedCode (int code)
		{
			return GetItemDefinition (code).GetCapability<Calnorex.Commons.Models.Capabilities.Stocks.IStockable> ().Storage;
		}

		/// <summary>
		/// What buying an item of that code by that buy method costs.
		/// </summary>
		public List<ItemCostResult> GetBuyItemCosts (int code, string buyMethod)
		{
			return GetBuyItemCostInfos (code, buyMethod).Select (info => new ItemCostResult (
				info is StatTradeValueInfo ? ((StatTradeValueInfo)info).stat : null,
				info is ItemTradeValueInfo ? ((ItemTradeValueInfo)info).code : 0, info.quantity, info.iconName)).ToList ();
		}

		/// <summary>
		/// The infos of what buying an item of that code by that buy method costs.
		/// </summary>
		public IEnumerable<ItemInfo> GetBuyItemCostInfos (int code, string buyMethod)
		{
			IBuyable buyable = GetItemDefinition (code).GetCapability<IBuyable> ();
			return GetCostsItemInfos (buyable.GetBuyMethod (buyMethod).Cost);
		}

		/// <summary>
		/// The gems that the action of the item's current state costs now; 0 when it costs none.
		/// </summary>
		public int GetSpeedUpCost (int id, string action)
		{
			int credits = 0;
			foreach (UserStatTradeValue cost in TradeService.GetTradeValues<UserStatTradeValue> (GetActionCostValues (id, action))) {
				if (cost.Unit == StatUnit.Credits) {
					credits += cost.Delta;
				}
			}
			return credits;
		}

		/// <summary>
		/// The first thing shown of what the action of the item's current state costs now.
		/// </summary>
		public ItemInfo GetSpeedUpItemInfo (int id, string action)
		{
			foreach (ItemInfo info in GetRewardsItemInfos (GetActionCostValues (id, action))) {
				return info;
			}
			return null;
		}

		/// <summary>
		/// The placed item that an interaction reward acts on: the first of its codes.
		/// </summary>
		public Item GetItemInteractTradeValueItem (ItemInteractTradeValue tradeValue)
		{
			if (tradeValue != null) {
				foreach (int code in tradeValue.Codes) {
					IList<Item> items = ItemService.GetItemsByCode (code);
					if (items.Count > 0) {
						return items[0];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The player's level that the lock of the action of a state asks; 0 when none.
		/// </summary>
		public int GetLockLevel (int code, string stateName, string action)
		{
			Lock actionLock = StateService.GetActionLock (GetItemDefinition (code), stateName, action);
			UserStatsUnlockCondition condition = actionLock != null ? actionLock.GetUnlockCondition<UserStatsUnlockCondition> () : null;
			return condition != null ? condition.GetRequiredLevel (StatUnit.Xp) : 0;
		}

		private IEnumerable<ITradeValue> GetActionCostValues (int id, string action)
		{
			IStateful stateful = GetItem (id).GetCapability<IStateful> ();
			IStateActionDefinition actionDefinition = stateful != null ? stateful.LastKnownState.GetAction (action) : null;
			var context = new BasicOperationContext ();
			context.Put ("item", GetItem (id));
			return actionDefinition != null && actionDefinition.Cost != null ? TradeService.GetCostValues (actionDefinition.Cost, context) : new ITradeValue[0];
		}
	}
}
