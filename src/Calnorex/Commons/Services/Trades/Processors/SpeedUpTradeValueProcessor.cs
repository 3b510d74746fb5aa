/*
 * Turns a speed-up value into a concrete cost, based on how long the operation's item still has
 * left in its state. That cost is then handed to the trade service to check, preprocess or pay.
 * The cost is rebuilt from the current time on every call, so a status check and a payment made at
 * different moments can differ.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.Timers.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Timers;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Services.Trades.Processors
{
	/// <summary>
	/// A speed-up costs what its speed-up table asks for the time the item of the operation has
	/// left in its state; nothing when no time is left.
	/// </summary>
	public class SpeedUpTradeValueProcessor : TradeValueProcessor
	{
		protected IStateService StateService { get; set; }

		protected ITradeService TradeService { get; set; }

		public override Type TradeValueType
		{
			get { return typeof(SpeedUpTradeValue); }
		}

		public override IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity)
		{
			// Delegates to the trade service on the computed cost, so each inner value is judged
			// by its own processor.
			return TradeService.GetCostsStatus (GetCost ((SpeedUpTradeValue)value, context), context, quantity);
		}

		public override IEnumerable<ITradeValue> PreProcessCost (ITradeValue value, IOperationContext context)
		{
			// The computed cost's values as they are, not scaled by any quantity.
			return GetCost ((SpeedUpTradeValue)value, context).Values;
		}

		public override IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity)
		{
			return TradeService.ProcessCost (GetCost ((SpeedUpTradeValue)value, context), context, quantity);
		}

		/// <summary>
		/// The seconds the item of the operation has left before the transition named, or before
		/// its state's timed transition.
		/// </summary>
		public int GetSecondsLeft (SpeedUpTradeValue value, IOperationContext context)
		{
			Item item = context.Get ("item") as Item;
			IStateful stateful = item != null ? item.GetCapability<IStateful> () : null;
			// No item in the context, or an item without state, counts as no time left.
			if (stateful == null) {
				return 0;
			}
			int seconds;
			// A named transition that the current state lacks falls back to the state's timed
			// transition.
			ITransitionDefinition transition = value.TimeTransition != null ? stateful.LastKnownState.GetTransition (value.TimeTransition) : null;
			if (transition != null) {
				seconds = transition.Condition.Seconds;
			} else {
				seconds = StateService.GetTransitionTime (item.Definition, stateful.LastKnownState.Name);
			}
			// Example: a 600-second transition entered 450 seconds ago leaves 150; once past due,
			// the result is 0.
			return Math.Max (0, seconds - (int)(DateTimeHelper.Current () - stateful.Since).TotalSeconds);
		}

		private MultipleTradeValue GetCost (SpeedUpTradeValue value, IOperationContext context)
		{
			var cost = new MultipleTradeValue ();
			SpeedUpSettings settings = SettingsModel.Instance.GetSettings<SpeedUpSettings> ();
			SpeedUpDefinition definition = settings != null ? settings.GetDefinition (value.Code) : null;
			int seconds = GetSecondsLeft (value, context);
			SpeedUpDefinition.Entry entry = definition != null ? definition.GetEntry (seconds) : null;
			// Missing settings, no definition for the code, or no entry with a cost all give an
			// empty cost.
			if (entry == null || entry.Cost == null) {
				return cost;
			}
			int times = definition.GetTimes (seconds);
			foreach (ITradeValue price in TradeService.GetCostValues (entry.Cost, context)) {
				UserStatTradeValue stat = price as UserStatTradeValue;
				if (stat != null) {
					// User stat prices are scaled by times and take the speed-up's category; when
					// times is 0 they are still added, with a delta of 0.
					cost.AddValue (new UserStatTradeValue (stat.Unit, stat.Delta * times) { Category = value.Category });
				} else if (times > 0) {
					cost.AddValue (price);
				}
			}
			return cost;
		}
	}
}
