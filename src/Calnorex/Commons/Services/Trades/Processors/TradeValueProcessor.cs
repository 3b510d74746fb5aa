using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Services.Trades.Processors
{
	/// <summary>
	/// Pays and gives one kind of trade value. By default such a value costs nothing and is
	/// worked out as it is.
	/// </summary>
	public abstract class TradeValueProcessor : ICostProcessor, IRewardProcessor
	{
		/// <summary>
		/// The kind of trade value this processor takes (its subclasses too).
		/// </summary>
		public abstract Type TradeValueType { get; }

		protected IFunctionEvaluator FunctionEvaluator { get; set; }

		public virtual IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity)
		{
			return new CostStatus[0];
		}

		public virtual IEnumerable<ITradeValue> PreProcessCost (ITradeValue value, IOperationContext context)
		{
			return new[] { value };
		}

		public virtual IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity)
		{
			return new[] { value };
		}

		public virtual IEnumerable<ITradeValue> PreProcessReward (ITradeValue value, IOperationContext context)
		{
			return new[] { value };
		}

		public virtual IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			return new[] { value };
		}

		/// <summary>
		/// The quantity of one of the value: its function's, worked out on the operation, when it
		/// has one.
		/// </summary>
		protected int GetQuantity (QuantityTradeValue value, IOperationContext context)
		{
			IFunction<double, double> function = value.Function;
			if (function == null || FunctionEvaluator == null) {
				return value.Quantity;
			}
			return (int)Math.Round (FunctionEvaluator.Eval (function, context));
		}
	}
}
