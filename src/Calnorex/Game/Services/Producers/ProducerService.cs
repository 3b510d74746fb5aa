using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Utils;
using Calnorex.Game.Models.Capabilities.Producers;

namespace Calnorex.Game.Services.Producers
{
	/// <summary>
	/// The producers of resources, by the resource's code: the item of that code with a
	/// producer. It makes its productivity (a counter) in a cycle of so many minutes (another
	/// counter), step by step, and holds at most one cycle's worth until it is collected into
	/// the stock.
	/// </summary>
	public class ProducerService : IProducerService
	{
		/// <summary>
		/// The key of the item's info that keeps when it was last collected.
		/// </summary>
		public const string CollectedKey = "collected";

		protected IItemService ItemService { get; set; }

		protected IItemService RackService { get; set; }

		protected ICounterService CounterService { get; set; }

		protected IStockService StockService { get; set; }

		/// <summary>
		/// What it has made goes into the stock, as much as the storage takes; the rest stays.
		/// </summary>
		public void CollectResource (int code)
		{
			Item item = FindProducer (code);
			if (item == null) {
				return;
			}
			IProducer producer = item.GetCapability<IProducer> ();
			int produced = GetProduced (item, producer);
			int collected = Math.Min (produced, GetRoom (item));
			if (collected > 0) {
				StockService.StockItems (code, collected);
			}
			producer.Remainder = produced - collected;
			item.Info[CollectedKey] = DateTimeHelper.GetTimestamp (DateTimeHelper.Current ());
			(item.Position != null ? ItemService : RackService).UpdateItem (item);
		}

		public int GetCapacity (int code)
		{
			return GetProductivity (code);
		}

		public int GetProduced (int code)
		{
			Item item = FindProducer (code);
			return item != null ? GetProduced (item, item.GetCapability<IProducer> ()) : 0;
		}

		public int GetProductivity (int code)
		{
			Item item = FindProducer (code);
			return item != null ? CounterService.GetValue (item.GetCapability<IProducer> ().Definition.ProductivityCounter) : 0;
		}

		public int GetRemainer (int code)
		{
			return Math.Max (0, GetCapacity (code) - GetProduced (code));
		}

		private int GetProduced (Item item, IProducer producer)
		{
			IProducerDefinition definition = producer.Definition;
			int productivity = CounterService.GetValue (definition.ProductivityCounter);
			double cycle = CounterService.GetValue (definition.PeriodCounter) * 60.0;
			double step = definition.StepTime.TotalSeconds;
			int made = 0;
			object collected;
			if (!item.Info.TryGetValue (CollectedKey, out collected) || collected == null) {
				// Never collected: it makes from the first time it is looked at.
				item.Info[CollectedKey] = DateTimeHelper.GetTimestamp (DateTimeHelper.Current ());
			} else if (cycle > 0 && step > 0) {
				double elapsed = (DateTimeHelper.Current () - DateTimeHelper.GetDateTime (Convert.ToInt64 (collected))).TotalSeconds;
				made = (int)(Math.Floor (elapsed / step) * step * productivity / cycle);
			}
			return Math.Min (productivity, producer.Remainder + made);
		}

		/// <summary>
		/// How many of the resource its storage still takes.
		/// </summary>
		private int GetRoom (Item item)
		{
			IStockable stockable = item.Definition.GetCapability<IStockable> ();
			if (stockable == null || string.IsNullOrEmpty (stockable.Storage) || stockable.Weight <= 0) {
				return int.MaxValue;
			}
			return Math.Max (0, StockService.GetStorageFreeCapacity (stockable.Storage) / stockable.Weight);
		}

		private Item FindProducer (int code)
		{
			foreach (IItemService service in new[] { RackService, ItemService }) {
				IList<Item> items = service != null ? service.GetItemsByCode (code) : null;
				if (items != null) {
					foreach (Item item in items) {
						if (item.HasCapability<IProducer> ()) {
							return item;
						}
					}
				}
			}
			return null;
		}
	}
}
