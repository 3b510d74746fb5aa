using System;
using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Rules;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Services.Commands;

namespace Calnorex.Game.Facades.Commands
{
	/// <summary>
	/// Whether the player can buy something, and buying it; what is missing for it (stock, stats,
	/// storage) is told to the alerts, with the command that finishes it once it is got.
	/// </summary>
	public class GameCommandFacade : BaseFacade
	{
		protected ICommandService CommandService { get; set; }

		protected ITradeService TradeService { get; set; }

		protected IStockService StockService { get; set; }

		protected ILockService LockService { get; set; }

		protected BasicEventManager EventManager { get; set; }

		#region Requirements

		/// <summary>
		/// Done when the cost can be paid; else what is short: stock, stats or both. Any other
		/// shortage is not done.
		/// </summary>
		public ICanDoItResult FindRequirements (ITradeValue cost, IOperationContext context)
		{
			return FindRequirements (cost, context, 1);
		}

		private ICanDoItResult FindRequirements (ITradeValue cost, IOperationContext context, int quantity)
		{
			var stock = new List<CostStatus> ();
			var stats = new List<CostStatus> ();
			bool other = false;
			foreach (CostStatus status in TradeService.GetCostsStatus (cost, context, quantity)) {
				if (status.IsMet) {
					continue;
				}
				if (status.TradeValue is StockTradeValue || status.TradeValue is BuyableStockTradeValue) {
					stock.Add (status);
				} else if (status.TradeValue is UserStatTradeValue) {
					stats.Add (status);
				} else {
					other = true;
				}
			}
			if (other) {
				return CanDoItResult.NotDone;
			}
			if (stock.Count > 0) {
				return stats.Count > 0 ? new InsufficientStockAndStatsResult (stock, stats) : new InsufficientStockResult (stock);
			}
			return stats.Count > 0 ? (ICanDoItResult)new InsufficientStatsResult (stats) : CanDoItResult.Done;
		}

		/// <summary>
		/// Done when all of it fits in its storages; else the storage it does not fit in.
		/// </summary>
		public ICanDoItResult CanAddToStock (IEnumerable<StockTradeValue> values)
		{
			foreach (StockTradeValue value in values) {
				if (!StockService.CanAddToStock (value.Code, value.Quantity)) {
					return new InsufficientStorageResult (GetStorage (value.Code));
				}
			}
			return CanDoItResult.Done;
		}

		/// <summary>
		/// The alerts offer to get what is missing; the command delegate then finishes what was
		/// asked for, or gives it up.
		/// </summary>
		public void NotifyMissingRequirements (ICanDoItResult result, AbstractPostponementCommandDelegate commandDelegate)
		{
			EventManager.Dispatch (this, new MissingRequirementsEventArgs (result, commandDelegate));
		}

		public void NotifyFullStorage (string storage)
		{
			EventManager.Dispatch (this, new FullStockEventArgs (new InsufficientStorageResult (storage), storage));
		}

		/// <summary>
		/// The amounts of each stat among the values, by the stat's name.
		/// </summary>
		public Dictionary<string, int> SummarizeUserStatTradeValues (IEnumerable<ITradeValue> values)
		{
			var summary = new Dictionary<string, int> ();
			if (values != null) {
				foreach (UserStatTradeValue value in TradeService.GetTradeValues<UserStatTradeValue> (values)) {
					int total;
					summary.TryGetValue (value.Unit.Name, out total);
					summary[value.Unit.Name] = total + value.Delta;
				}
			}
			return summary;
		}

		#endregion

		#region Buy

		/// <summary>
		/// A LockedResult when the buy method's lock is shut; not done when it has no such buy
		/// method; else whether its cost can be paid.
		/// </summary>
		public ICanDoItResult CanBuyItem (int code, int quantity, string buyMethod, params OperationFlag[] flags)
		{
			BuyMethod method = GetBuyMethod (code, buyMethod);
			if (method == null) {
				return CanDoItResult.NotDone;
			}
			IOperationContext context = new BasicOperationContext (flags);
			if (!LockService.CheckLock (method.Lock, context)) {
				var unaccomplished = new List<IUnlockCondition> ();
				foreach (IUnlockCondition condition in method.Lock.GetUnlockConditions ()) {
					if (!LockService.CheckCondition (condition, context)) {
						unaccomplished.Add (condition);
					}
				}
				return new LockedResult (method.Lock, unaccomplished);
			}
			if (method.Cost == null) {
				return CanDoItResult.Done;
			}
			return FindRequirements (method.Cost, context, quantity);
		}

		/// <summary>
		/// As CanBuyItem, and then whether it fits in its storage (unless it may overflow).
		/// </summary>
		public ICanDoItResult CanBuyAndStock (int code, int quantity, string buyMethod, params OperationFlag[] flags)
		{
			ICanDoItResult result = CanBuyItem (code, quantity, buyMethod, flags);
			if (!result.Success || Array.IndexOf (flags, OperationFlag.Overflow) >= 0 || StockService.CanAddToStock (code, quantity)) {
				return result;
			}
			return new InsufficientStorageResult (GetStorage (code));
		}

		public void TryBuyItem (int code, string buyMethod, Action<bool> callback)
		{
			TryBuyItem (code, buyMethod, new OperationFlag[0], callback);
		}

		private void TryBuyItem (int code, string buyMethod, OperationFlag[] flags, Action<bool> callback)
		{
			ICanDoItResult result = CanBuyItem (code, 1, buyMethod, flags);
			if (!result.Success) {
				OnMissing (result, new BuyItemPostponementCommandDelegate (TryBuyItem, code, buyMethod, new[] { OperationFlag.PayBribe }, callback), callback);
				return;
			}
			OperationResult operation = CommandService.BuyItem (code, buyMethod, flags);
			if (callback != null) {
				callback (operation.Success);
			}
		}

		/// <summary>
		/// Buys the item into the stock. When something is missing the alerts are told; once it
		/// is got the purchase is done, and then the command delegate, if any.
		/// </summary>
		public ICanDoItResult TryBuyAndStockItem (int code, int quantity, AbstractPostponementCommandDelegate commandDelegate = null, Action<bool> callback = null)
		{
			Action<bool> retried = callback;
			if (commandDelegate != null) {
				retried = success => {
					if (success) {
						commandDelegate.Execute ();
					} else {
						commandDelegate.NotExecute ();
					}
					if (callback != null) {
						callback (success);
					}
				};
			}
			return TryBuyAndStockItem (code, quantity, BuyMethod.DefaultName, new OperationFlag[0], callback, retried);
		}

		private void RetryBuyAndStockItem (int code, int quantity, string buyMethod, OperationFlag[] flags, Action<bool> callback)
		{
			TryBuyAndStockItem (code, quantity, buyMethod, flags, callback, callback);
		}

		/// <summary>
		/// The purchase's outcome goes to callback; that of its retry, once what is missing is
		/// got, to retried.
		/// </summary>
		private ICanDoItResult TryBuyAndStockItem (int code, int quantity, string buyMethod, OperationFlag[] flags, Action<bool> callback, Action<bool> retried)
		{
			ICanDoItResult result = CanBuyAndStock (code, quantity, buyMethod, flags);
			if (!result.Success) {
				OnMissing (result, new BuyAndStockPostponementCommandDelegate (RetryBuyAndStockItem, code, quantity, buyMethod, new[] { OperationFlag.PayBribe }, retried), callback);
				return result;
			}
			OperationResult operation = CommandService.BuyAndStockItem (code, quantity, buyMethod, flags);
			if (callback != null) {
				callback (operation.Success);
			}
			return operation.Success ? result : CanDoItResult.NotDone;
		}

		/// <summary>
		/// What is missing goes to the alerts with the retry; a full storage to the storage
		/// alert; anything else fails at once.
		/// </summary>
		public void OnMissing (ICanDoItResult result, AbstractPostponementCommandDelegate retry, Action<bool> callback)
		{
			if (result is InsufficientStockResult || result is InsufficientStatsResult) {
				NotifyMissingRequirements (result, retry);
				return;
			}
			if (result is InsufficientStorageResult) {
				NotifyFullStorage (((InsufficientStorageResult)result).Storage);
			}
			if (callback != null) {
				callback (false);
			}
		}

		#endregion

		private static BuyMethod GetBuyMethod (int code, string buyMethod)
		{
			IBuyable buyable = GetDefinition (code).GetCapability<IBuyable> ();
			return buyable != null ? buyable.GetBuyMethod (buyMethod) : null;
		}

		private static string GetStorage (int code)
		{
			IStockable stockable = GetDefinition (code).GetCapability<IStockable> ();
			return stockable != null ? stockable.Storage : null;
		}

		private static ItemDefinition GetDefinition (int code)
		{
			return SettingsModel.Instance.GetSettings<ItemSettings> ().GetItemDefinition (code);
		}
	}
}
