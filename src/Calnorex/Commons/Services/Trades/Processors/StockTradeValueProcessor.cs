using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;

namespace Calnorex.Commons.Services.Trades.Processors
{
	/// <summary>
	/// Pays from and gives to the player's stock. A cost the stock is short of may be paid with
	/// what buying the missing part costs, when it can be bought: always for a buyable stock
	/// cost, and for a stock cost when the operation pays the bribe (PayBribe).
	/// A reward goes into its storage: exactly, or as much as fits (Saturation), or past the
	/// storage's limit (Overflow, also when the operation says so).
	/// </summary>
	public class StockTradeValueProcessor : TradeValueProcessor
	{
		protected IStockService StockService { get; set; }

		protected ITradeService TradeService { get; set; }

		protected IBuyableStockCostCalculator CostCalculator { get; set; }

		public override Type TradeValueType
		{
			get { return typeof(StockTradeValue); }
		}

		public override IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity)
		{
			var stockValue = (QuantityTradeValue)value;
			int missing = Math.Max (0, GetQuantity (stockValue, context) * quantity - StockService.GetQuantity (stockValue.Code));
			MultipleTradeValue price = missing > 0 ? GetPrice (value, missing, context) : null;
			if (price != null) {
				return TradeService.GetCostsStatus (price, context);
			}
			return new[] { new CostStatus (value, missing) };
		}

		public override IEnumerable<ITradeValue> PreProcessCost (ITradeValue value, IOperationContext context)
		{
			var stockValue = (QuantityTradeValue)value;
			int need = GetQuantity (stockValue, context);
			int have = StockService.GetQuantity (stockValue.Code);
			MultipleTradeValue price = need > have ? GetPrice (value, need - have, context) : null;
			if (price != null) {
				var values = new List<ITradeValue> { Stock (stockValue, have) };
				values.AddRange (price.Values);
				return values;
			}
			return new[] { Stock (stockValue, need) };
		}

		public override IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity)
		{
			var stockValue = (QuantityTradeValue)value;
			int need = GetQuantity (stockValue, context) * quantity;
			int have = StockService.GetQuantity (stockValue.Code);
			var paid = new List<ITradeValue> ();
			if (need > have && GetStrategy (value) == StockStrategy.Saturation) {
				need = have;
			}
			MultipleTradeValue price = need > have ? GetPrice (value, need - have, context) : null;
			if (price != null) {
				paid.AddRange (TradeService.ProcessCost (price, context));
				need = have;
			}
			StockService.RemoveItems (stockValue.Code, need);
			paid.Add (Stock (stockValue, need));
			return paid;
		}

		public override IEnumerable<ITradeValue> PreProcessReward (ITradeValue value, IOperationContext context)
		{
			var stockValue = (QuantityTradeValue)value;
			return new[] { Stock (stockValue, GetQuantity (stockValue, context)) };
		}

		public override IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			var stockValue = (QuantityTradeValue)value;
			int given = GetQuantity (stockValue, context) * quantity;
			StockStrategy strategy = GetStrategy (value);
			if (strategy == StockStrategy.Saturation) {
				given = Math.Min (given, GetRoom (stockValue.Code));
			}
			StockService.StockItems (stockValue.Code, given, strategy == StockStrategy.Overflow || context.HasFlag (OperationFlag.Overflow));
			return new[] { Stock (stockValue, given) };
		}

		protected virtual bool CanBuyMissing (ITradeValue value, IOperationContext context)
		{
			return CostCalculator != null && context.HasFlag (OperationFlag.PayBribe);
		}

		/// <summary>
		/// What buying the missing part costs; null when it may not, or cannot, be bought.
		/// </summary>
		private MultipleTradeValue GetPrice (ITradeValue value, int missing, IOperationContext context)
		{
			if (!CanBuyMissing (value, context)) {
				return null;
			}
			MultipleTradeValue price = Multiple (CostCalculator.CalculateCost (((QuantityTradeValue)value).Code, missing, context));
			return price.Values.Count > 0 ? price : null;
		}

		private static StockStrategy GetStrategy (ITradeValue value)
		{
			StockTradeValue stockValue = value as StockTradeValue;
			return stockValue != null ? stockValue.Strategy : StockStrategy.Exact;
		}

		/// <summary>
		/// How many of the code still fit in its storage.
		/// </summary>
		private int GetRoom (int code)
		{
			IStockable stockable = SettingsModel.Instance.GetSettings<ItemSettings> ().GetItemDefinition (code).GetCapability<IStockable> ();
			if (stockable == null || string.IsNullOrEmpty (stockable.Storage) || stockable.Weight <= 0) {
				return int.MaxValue;
			}
			return Math.Max (0, StockService.GetStorageFreeCapacity (stockable.Storage) / stockable.Weight);
		}

		private static StockTradeValue Stock (QuantityTradeValue value, int quantity)
		{
			return new StockTradeValue (value.Code, quantity, GetStrategy (value)) { Category = value.Category };
		}

		private static MultipleTradeValue Multiple (IEnumerable<ITradeValue> values)
		{
			var multiple = new MultipleTradeValue ();
			foreach (ITradeValue value in values) {
				multiple.AddValue (value);
			}
			return multiple;
		}
	}

	/// <summary>
	/// A buyable stock cost: what the stock is short of is always bought.
	/// </summary>
	public class BuyableStockTradeValueProcessor : StockTradeValueProcessor
	{
		public override Type TradeValueType
		{
			get { return typeof(BuyableStockTradeValue); }
		}

		protected override bool CanBuyMissing (ITradeValue value, IOperationContext context)
		{
			return CostCalculator != null;
		}
	}
}
