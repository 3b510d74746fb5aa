using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Trades.Processors;

namespace Calnorex.Commons.Services.Trades
{
	/// <summary>
	/// Pays costs and gives rewards through the processor of each kind of trade value. A
	/// multiple trade value is the trade values it holds, each on its own. What each call
	/// answers is worked out at once, so a cost is paid even when its answer is not read.
	/// </summary>
	public class TradeService : ITradeService
	{
		/// <summary>
		/// The processors, one for each kind of trade value (the game's own kinds included).
		/// </summary>
		public IList<TradeValueProcessor> Processors { get; set; }

		public IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity = 1)
		{
			var statuses = new List<CostStatus> ();
			foreach (ITradeValue leaf in Expand (value)) {
				statuses.AddRange (GetProcessor (leaf).GetCostsStatus (leaf, context, quantity));
			}
			return statuses;
		}

		/// <summary>
		/// What one of it is made of, as it would be paid now (a speed-up becomes gems, ...).
		/// </summary>
		public IEnumerable<ITradeValue> GetCostValues (ITradeValue value, IOperationContext context, int quantity = 1)
		{
			var values = new List<ITradeValue> ();
			foreach (ITradeValue leaf in Expand (value)) {
				values.AddRange (GetProcessor (leaf).PreProcessCost (leaf, context));
			}
			return values;
		}

		/// <summary>
		/// What was paid.
		/// </summary>
		public IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity = 1)
		{
			var values = new List<ITradeValue> ();
			foreach (ITradeValue leaf in Expand (value)) {
				values.AddRange (GetProcessor (leaf).ProcessCost (leaf, context, quantity));
			}
			return values;
		}

		public IEnumerable<ITradeValue> GetRewardValues (ITradeValue value, IOperationContext context, int quantity = 1)
		{
			var values = new List<ITradeValue> ();
			foreach (ITradeValue leaf in Expand (value)) {
				values.AddRange (GetProcessor (leaf).PreProcessReward (leaf, context));
			}
			return values;
		}

		/// <summary>
		/// What was given.
		/// </summary>
		public IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity = 1)
		{
			var values = new List<ITradeValue> ();
			foreach (ITradeValue leaf in Expand (value)) {
				values.AddRange (GetProcessor (leaf).ProcessReward (leaf, context, quantity));
			}
			return values;
		}

		public IEnumerable<T> GetTradeValues<T> (ITradeValue value, string category = null) where T : ITradeValue
		{
			return GetTradeValues<T> (new[] { value }, category);
		}

		public IEnumerable<T> GetTradeValues<T> (IEnumerable<ITradeValue> values, string category = null) where T : ITradeValue
		{
			var found = new List<T> ();
			foreach (ITradeValue value in values) {
				foreach (ITradeValue leaf in Expand (value)) {
					if (leaf is T && (category == null || category == leaf.Category)) {
						found.Add ((T)leaf);
					}
				}
			}
			return found;
		}

		private static IEnumerable<ITradeValue> Expand (ITradeValue value)
		{
			MultipleTradeValue multiple = value as MultipleTradeValue;
			if (multiple == null) {
				if (value != null) {
					yield return value;
				}
				yield break;
			}
			foreach (ITradeValue inner in multiple.Values) {
				foreach (ITradeValue leaf in Expand (inner)) {
					yield return leaf;
				}
			}
		}

		private TradeValueProcessor GetProcessor (ITradeValue value)
		{
			foreach (TradeValueProcessor processor in Processors) {
				if (processor.TradeValueType.IsInstanceOfType (value)) {
					return processor;
				}
			}
			throw new InvalidOperationException ("No processor for trade value " + value.GetType ().Name);
		}
	}
}
