/*
 * Handles counter trade values: it reports what is missing, subtracts costs and adds rewards
 * through the counter service. Each time, the base class's per-unit amount is scaled by quantity.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Counters;

namespace Calnorex.Commons.Services.Trades.Processors
{
	/// <summary>
	/// Pays from and adds to the player's counters.
	/// </summary>
	public class CounterTradeValueProcessor : TradeValueProcessor
	{
		protected ICounterService CounterService { get; set; }

		public override Type TradeValueType
		{
			get { return typeof(CounterTradeValue); }
		}

		public override IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity)
		{
			var counterValue = (CounterTradeValue)value;
			// The shortfall, never below zero: 5 per unit times 3 is 15, so a counter at 10 is
			// missing 5 and a counter at 20 is missing 0.
			return new[] { new CostStatus (value, Math.Max (0, GetQuantity (counterValue, context) * quantity - CounterService.GetValue (counterValue.Code))) };
		}

		public override IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity)
		{
			var counterValue = (CounterTradeValue)value;
			int amount = GetQuantity (counterValue, context) * quantity;
			CounterService.Subtract (counterValue.Code, amount);
			// Returns a new value holding the amount actually subtracted, so the caller can report
			// it.
			return new[] { new CounterTradeValue (counterValue.Code, amount) };
		}

		public override IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			var counterValue = (CounterTradeValue)value;
			int amount = GetQuantity (counterValue, context) * quantity;
			CounterService.Add (counterValue.Code, amount);
			return new[] { new CounterTradeValue (counterValue.Code, amount) };
		}
	}
}
