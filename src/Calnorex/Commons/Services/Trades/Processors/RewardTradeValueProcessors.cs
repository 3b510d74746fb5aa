/*
 * Three processors that only give rewards: one opens a lock, one makes a placed item perform an
 * action, and one draws from weighted rewards. Each returns the values it actually gave, so an
 * empty result means nothing happened.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.States;

namespace Calnorex.Commons.Services.Trades.Processors
{
	/// <summary>
	/// An unlock opens its lock early.
	/// </summary>
	public class UnlockTradeValueProcessor : TradeValueProcessor
	{
		protected ILockService LockService { get; set; }

		public override Type TradeValueType
		{
			get { return typeof(UnlockTradeValue); }
		}

		public override IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			// Quantity is ignored: the lock is opened once and the value itself is returned.
			LockService.Unlock (((UnlockTradeValue)value).LockId);
			return new[] { value };
		}
	}

	/// <summary>
	/// Runs the action on the first placed item of the codes named that can do it now, with the
	/// value's chance.
	/// </summary>
	public class ItemInteractTradeValueProcessor : TradeValueProcessor
	{
		private readonly Random random = new Random ();

		protected IGridService GridService { get; set; }

		protected IStateService StateService { get; set; }

		public override Type TradeValueType
		{
			get { return typeof(ItemInteractTradeValue); }
		}

		public override IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			var interact = (ItemInteractTradeValue)value;
			// Next(100) returns 0 to 99, so a Probability of 30 passes on 30 draws in 100; 100
			// always passes and 0 never does.
			if (random.Next (100) >= interact.Probability) {
				return new ITradeValue[0];
			}
			foreach (Item item in GridService.GetItems (interact.GridCode)) {
				if (Array.IndexOf (interact.Codes, item.Code) < 0) {
					continue;
				}
				// The item is first brought up to its current state, so the action check below
				// sees any change that time has made.
				Item current = StateService.UpdateToCurrentState (item);
				IStateful stateful = current.GetCapability<IStateful> ();
				if (stateful != null && stateful.LastKnownState.GetAction (interact.Action) != null) {
					// The new context carries only the caller's flags, not its other entries. Only
					// the first eligible item acts.
					StateService.PerformAction (current, interact.Action, new BasicOperationContext (context.Flags));
					return new[] { value };
				}
			}
			return new ITradeValue[0];
		}
	}

	/// <summary>
	/// A chance reward gives one of its events, drawn by weight.
	/// </summary>
	public class ProbabilityTradeValueProcessor : TradeValueProcessor
	{
		private readonly Random random = new Random ();

		protected ITradeService TradeService { get; set; }

		public override Type TradeValueType
		{
			get { return typeof(ProbabilityTradeValue); }
		}

		public override IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			var given = new List<ITradeValue> ();
			var probability = (ProbabilityTradeValue)value;
			// One independent draw is made per unit of quantity; a total weight of zero skips
			// drawing and gives nothing.
			for (int i = 0; i < quantity && probability.TotalWeight > 0; i++) {
				// Each drawn value goes back through the trade service with the same context, so
				// nested values are processed by their own processors.
				given.AddRange (TradeService.ProcessReward (probability.GetValue (random.Next (probability.TotalWeight)), context));
			}
			return given;
		}
	}
}
