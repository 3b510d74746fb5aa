using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;

namespace Calnorex.Commons.Facades.Items
{
	/// <summary>
	/// What the item facade tells of trades: what the items' actions cost and give, shown as
	/// item infos (name, icon and quantity of a stock item, a stat or an unlock).
	/// </summary>
	public partial class ItemFacade
	{
		/// <summary>
		/// The info to show a trade value with: a stat by its view, a stock, buyable stock or
		/// depot item by its item's view, an unlock; null for a trade value not shown.
		/// </summary>
		public ItemInfo GetItemInfoFromTradeValue (ITradeValue tradeValue)
		{
			ViewSettings views = SettingsModel.Instance.GetSettings<ViewSettings> ();
			UserStatTradeValue stat = tradeValue as UserStatTradeValue;
			if (stat != null) {
				ViewStatDefinition view = views.GetViewStatDefinition (stat.Unit.Name);
				return new StatTradeValueInfo (stat, stat.Unit.Name, "stat", view.IconName, view.AtlasName);
			}
			if (tradeValue is StockTradeValue) {
				ViewDefinition view = views.GetViewDefinition (((StockTradeValue)tradeValue).Code);
				return new ItemTradeValueInfo ((StockTradeValue)tradeValue, view.Name, view.Type.Name, view.IconName, view.AtlasName);
			}
			if (tradeValue is BuyableStockTradeValue) {
				ViewDefinition view = views.GetViewDefinition (((BuyableStockTradeValue)tradeValue).Code);
				return new ItemTradeValueInfo ((BuyableStockTradeValue)tradeValue, view.Name, view.Type.Name, view.IconName, view.AtlasName);
			}
			if (tradeValue is DepotTradeValue) {
				ViewDefinition view = views.GetViewDefinition (((DepotTradeValue)tradeValue).Code);
				return new ItemTradeValueInfo ((DepotTradeValue)tradeValue, view.Name, view.Type.Name, view.IconName, view.AtlasName);
			}
			if (tradeValue is UnlockTradeValue) {
				return new UnlockTradeValueInfo ((UnlockTradeValue)tradeValue, tradeValue.Name, tradeValue.Name, null, null);
			}
			return null;
		}

		public ItemInfo GetItemTradeValueInfo (ITradeValue tradeValue)
		{
			return GetItemInfoFromTradeValue (tradeValue);
		}

		/// <summary>
		/// The info of a quantity of an item, by its view.
		/// </summary>
		public ItemInfo GetItemTradeValueInfo (int code, int quantity)
		{
			ViewDefinition view = SettingsModel.Instance.GetSettings<ViewSettings> ().GetViewDefinition (code);
			return new ItemInfo (null, view.Name, view.Type.Name, view.IconName, view.AtlasName, quantity);
		}

		public StatTradeValueInfo GetStatTradeValueInfo (UserStatTradeValue tradeValue)
		{
			return (StatTradeValueInfo)GetItemInfoFromTradeValue (tradeValue);
		}

		public ItemInfo GetRewardItemInfo (ITradeValue reward)
		{
			return GetRewardItemInfo (reward, new BasicOperationContext ());
		}

		/// <summary>
		/// The first thing shown of what the reward gives.
		/// </summary>
		public ItemInfo GetRewardItemInfo (ITradeValue reward, IOperationContext context)
		{
			foreach (ItemInfo info in GetRewardsItemInfos (TradeService.GetRewardValues (reward, context ?? new BasicOperationContext ()))) {
				return info;
			}
			return null;
		}

		/// <summary>
		/// The infos of what the reward gives.
		/// </summary>
		public IEnumerable<ItemInfo> GetRewardsItemInfos (ITradeValue reward)
		{
			return GetRewardsItemInfos (TradeService.GetRewardValues (reward, new BasicOperationContext ()));
		}

		public IEnumerable<ItemInfo> GetRewardsItemInfos (IEnumerable<ITradeValue> rewards)
		{
			return GetRewardsItemInfos (rewards, null);
		}

		/// <summary>
		/// The infos of the trade values that are shown, in their order.
		/// </summary>
		public IEnumerable<ItemInfo> GetRewardsItemInfos (IEnumerable<ITradeValue> rewards, IOperationContext context)
		{
			var infos = new List<ItemInfo> ();
			if (rewards != null) {
				foreach (ITradeValue reward in rewards) {
					ItemInfo info = GetItemInfoFromTradeValue (reward);
					if (info != null) {
						infos.Add (info);
					}
				}
			}
			return infos;
		}

		public IEnumerable<ItemInfo> GetCostsItemInfos (ITradeValue cost)
		{
			return GetCostsItemInfos (cost, new BasicOperationContext ());
		}

		/// <summary>
		/// The infos of what the cost takes; none for no cost.
		/// </summary>
		public IEnumerable<ItemInfo> GetCostsItemInfos (ITradeValue cost, IOperationContext context)
		{
			return cost != null ? GetRewardsItemInfos (TradeService.GetCostValues (cost, context ?? new BasicOperationContext ())) : new List<ItemInfo> ();
		}

		/// <summary>
		/// Whether what the info shows can be paid.
		/// </summary>
		public CostStatus GetCostStatus (ItemInfo info, IOperationContext context)
		{
			foreach (CostStatus status in TradeService.GetCostsStatus (info.tradeValue, context ?? new BasicOperationContext ())) {
				return status;
			}
			return new CostStatus (info.tradeValue, 0);
		}

		/// <summary>
		/// What the action of the item's current state gives.
		/// </summary>
		public List<ItemInfo> GetItemRewards (int id, string action)
		{
			IStateful stateful = GetItem (id).GetCapability<IStateful> ();
			return GetActionInfos (stateful != null ? stateful.LastKnownState.GetAction (action) : null, false, new BasicOperationContext ());
		}

		/// <summary>
		/// What the action of a state of an item of that code gives.
		/// </summary>
		public List<ItemInfo> GetItemRewards (int code, string stateName, string action)
		{
			return GetActionInfos (GetAction (code, stateName, action), false, new BasicOperationContext ());
		}

		/// <summary>
		/// What the action of a state of an item of that code costs.
		/// </summary>
		public List<ItemInfo> GetItemCosts (int code, string stateName, string action, IOperationContext context)
		{
			return GetActionInfos (GetAction (code, stateName, action), true, context);
		}

		/// <summary>
		/// The trade value of that code that the action of a state of the definition gives (a
		/// depot, counter or stock reward of that code); null when there is none.
		/// </summary>
		public ITradeValue GetRewardByCode (ItemDefinition definition, string stateName, string action, int code)
		{
			IStateActionDefinition actionDefinition = GetAction (definition.Code, stateName, action);
			if (actionDefinition == null || actionDefinition.Reward == null) {
				return null;
			}
			foreach (ITradeValue reward in TradeService.GetRewardValues (actionDefinition.Reward, new BasicOperationContext ())) {
				if ((reward is DepotTradeValue && ((DepotTradeValue)reward).Code == code)
					|| (reward is StockTradeValue && ((StockTradeValue)reward).Code == code)
					|| (reward is CounterTradeValue && ((CounterTradeValue)reward).Code == code)) {
					return reward;
				}
			}
			return null;
		}

		private IStateActionDefinition GetAction (int code, string stateName, string action)
		{
			StatefulDefinition stateful = GetItemDefinition (code).GetCapability<StatefulDefinition> ();
			IStatefulStateDefinition state = stateful != null ? stateful.GetState (stateName) : null;
			return state != null ? state.GetAction (action) : null;
		}

		private List<ItemInfo> GetActionInfos (IStateActionDefinition action, bool cost, IOperationContext context)
		{
			ITradeValue value = action != null ? (cost ? action.Cost : action.Reward) : null;
			if (value == null) {
				return new List<ItemInfo> ();
			}
			IEnumerable<ITradeValue> values = cost ? TradeService.GetCostValues (value, context) : TradeService.GetRewardValues (value, context);
			return new List<ItemInfo> (GetRewardsItemInfos (values));
		}
	}
}
