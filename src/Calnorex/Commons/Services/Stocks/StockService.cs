/*
 * Keeps per-item quantities through the stock DAO and checks them against storage room. Buying,
 * selling and consuming are built on StockItems and RemoveItems, so every change to a quantity
 * goes through a DAO update and dispatches a stock event. Item definitions and storage limit
 * counters are read from the shared item settings. Rewards for consuming are worked out by the
 * trade service and left in the operation context.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daos.Stocks;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Commerce;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;

namespace Calnorex.Commons.Services.Stocks
{
	/// <summary>
	/// The player's stock. What is stockable goes into a named storage, taking its weight of the
	/// storage's room; what a storage holds at most is the value of its limit counter.
	/// </summary>
	public class StockService : IStockService
	{
		protected IStockDao StockDao { get; set; }

		protected ICounterService CounterService { get; set; }

		protected ITradeService TradeService { get; set; }

		protected IBuyService BuyService { get; set; }

		protected ISellService SellService { get; set; }

		protected BasicEventManager EventManager { get; set; }

		/// <summary>
		/// An item that was never stocked reads as 0 rather than failing.
		/// </summary>
		public int GetQuantity (int code)
		{
			IStockedItem item = StockDao.GetStockedItem (code);
			return item != null ? item.Quantity : 0;
		}

		public void StockItems (int code, int quantity)
		{
			StockItems (code, quantity, false);
		}

		/// <summary>
		/// Zero or negative quantities do nothing. The room check runs before any write, so a
		/// refused call leaves the stock untouched. With ignoreLimit set the check is skipped, and
		/// a storage can then go over its limit.
		/// </summary>
		public void StockItems (int code, int quantity, bool ignoreLimit)
		{
			if (quantity <= 0) {
				return;
			}
			if (!ignoreLimit && !CanAddToStock (code, quantity)) {
				throw new InvalidOperationException (string.Format ("No room in stock for {0} items ({1})", quantity, code));
			}
			IStockedItem item = StockDao.GetStockedItem (code);
			// The first stock of a code creates a record at 0 and inserts it before the increase,
			// so the update below always has a stored record.
			if (item == null) {
				item = new CounterStockedItem (code, 0);
				StockDao.Insert (item);
			}
			item.Increase (quantity);
			StockDao.Update (item);
			// The event carries the quantity added, not the new total.
			EventManager.Dispatch (this, new StockItemEventArgs (item, quantity));
		}

		/// <summary>
		/// Throws when the code has no record or holds less than asked: with 3 held and 5 asked it
		/// throws and changes nothing.
		/// </summary>
		public void RemoveItems (int code, int quantity)
		{
			if (quantity <= 0) {
				return;
			}
			IStockedItem item = StockDao.GetStockedItem (code);
			if (item == null || item.Quantity < quantity) {
				throw new InvalidOperationException (string.Format ("Not {0} items ({1}) in stock", quantity, code));
			}
			item.Decrease (quantity);
			StockDao.Update (item);
			EventManager.Dispatch (this, new RemoveStockedItemEventArgs (item, quantity));
		}

		public void ConsumeItems (int code, int quantity)
		{
			ConsumeItems (code, quantity, new BasicOperationContext ());
		}

		/// <summary>
		/// The items leave the stock and give what using them up gives.
		/// </summary>
		public void ConsumeItems (int code, int quantity, IOperationContext context)
		{
			// Removing first means a failed removal throws before any reward is given.
			RemoveItems (code, quantity);
			GiveConsumableReward (code, quantity, context);
		}

		public void BuyAndStockItems (int code, string buyMethod, int quantity)
		{
			BuyAndStockItems (code, buyMethod, quantity, new BasicOperationContext ());
		}

		public void BuyAndStockItems (int code, string buyMethod, int quantity, IOperationContext context)
		{
			BuyService.Buy (GetDefinition (code), buyMethod, quantity, context);
			// The purchase is made before the stock is changed, and the context's Overflow flag
			// becomes ignoreLimit, which lets bought items exceed the storage limit.
			StockItems (code, quantity, context.HasFlag (OperationFlag.Overflow));
		}

		public void BuyAndConsumeItems (int code, string buyMethod, int quantity)
		{
			BuyAndConsumeItems (code, buyMethod, quantity, new BasicOperationContext ());
		}

		/// <summary>
		/// Bought and used up at once: it never goes into the stock.
		/// </summary>
		public void BuyAndConsumeItems (int code, string buyMethod, int quantity, IOperationContext context)
		{
			BuyService.Buy (GetDefinition (code), buyMethod, quantity, context);
			GiveConsumableReward (code, quantity, context);
		}

		public void SellItems (int code, int quantity)
		{
			// Removal comes first, so SellService.Sell is reached only when the items were
			// actually held.
			RemoveItems (code, quantity);
			SellService.Sell (GetDefinition (code), quantity);
		}

		/// <summary>
		/// Anything that is not stockable in a storage always fits.
		/// </summary>
		public bool CanAddToStock (int code, int quantity)
		{
			IStockable stockable = GetDefinition (code).GetCapability<IStockable> ();
			if (stockable == null || string.IsNullOrEmpty (stockable.Storage)) {
				return true;
			}
			// Example: weight 3 and quantity 4 need 12; a storage with limit 50 and 40 used has 10
			// free, so this returns false.
			return quantity * stockable.Weight <= GetStorageFreeCapacity (stockable.Storage);
		}

		public int GetStorageFullCapacity (string storageName)
		{
			return CounterService.GetValue (GetItemSettings ().GetStorageLimitCounter (storageName));
		}

		public int GetStorageUsedCapacity (string storageName)
		{
			int used = 0;
			ItemSettings settings = GetItemSettings ();
			// Walks every stocked record. Empty records, codes with no item definition and items
			// of other storages add nothing.
			foreach (IStockedItem item in StockDao.Get ().GetStockedItems ()) {
				if (item.Quantity > 0 && settings.ExistsItemDefinition (item.Code)) {
					IStockable stockable = settings.GetItemDefinition (item.Code).GetCapability<IStockable> ();
					if (stockable != null && stockable.Storage == storageName) {
						used += item.Quantity * stockable.Weight;
					}
				}
			}
			return used;
		}

		public int GetStorageFreeCapacity (string storageName)
		{
			// This can be negative once ignoreLimit has pushed a storage past its limit.
			return GetStorageFullCapacity (storageName) - GetStorageUsedCapacity (storageName);
		}

		/// <summary>
		/// What the item gives goes in the context's rewards, where the command's result reads it.
		/// </summary>
		private void GiveConsumableReward (int code, int quantity, IOperationContext context)
		{
			IConsumable consumable = GetDefinition (code).GetCapability<IConsumable> ();
			if (consumable != null && consumable.Reward != null) {
				// The reward is scaled by quantity inside TradeService.ProcessReward, and the
				// values it returns are stored as a new list under StateService.RewardsKey. Items
				// with no consumable capability or no reward give nothing.
				context.Put (StateService.RewardsKey, new List<ITradeValue> (TradeService.ProcessReward (consumable.Reward, context, quantity)));
			}
		}

		private static ItemSettings GetItemSettings ()
		{
			// Read from the SettingsModel singleton on each call.
			return SettingsModel.Instance.GetSettings<ItemSettings> ();
		}

		private static ItemDefinition GetDefinition (int code)
		{
			return GetItemSettings ().GetItemDefinition (code);
		}
	}
}
