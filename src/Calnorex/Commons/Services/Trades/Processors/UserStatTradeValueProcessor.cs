/*
 * Checks, takes and gives user stats. Each operation fetches the stats object, changes one stat
 * and passes the whole object to UpdateStats. Amounts are GetDelta times quantity, so a subclass
 * that overrides GetDelta changes the status, the cost and the reward alike.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Stats;

namespace Calnorex.Commons.Services.Trades.Processors
{
	/// <summary>
	/// Pays from and gives to the player's stats.
	/// </summary>
	public class UserStatTradeValueProcessor : TradeValueProcessor
	{
		protected IUserStatsService UserStatsService { get; set; }

		public override Type TradeValueType
		{
			get { return typeof(UserStatTradeValue); }
		}

		public override IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity)
		{
			var statValue = (UserStatTradeValue)value;
			IStat stat = UserStatsService.GetStats ().GetStat<IStat> (statValue.Unit);
			// A stat the player lacks counts as 0 here, while paying from it or giving to it
			// throws.
			int have = stat != null ? stat.Value : 0;
			return new[] { new CostStatus (value, Math.Max (0, GetDelta (statValue, context) * quantity - have)) };
		}

		public override IEnumerable<ITradeValue> PreProcessCost (ITradeValue value, IOperationContext context)
		{
			// Resolved for a single unit, whatever quantity is used later.
			return new[] { Resolve ((UserStatTradeValue)value, context, 1) };
		}

		public override IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity)
		{
			UserStatTradeValue paid = Resolve ((UserStatTradeValue)value, context, quantity);
			UserStats stats = UserStatsService.GetStats ();
			IStat stat = GetStat (stats, paid.Unit);
			// Checked before anything changes, so a refused payment leaves the stats as they were.
			if (!stat.CanSubstract (paid.Delta)) {
				throw new InvalidOperationException (string.Format ("Not {0} {1} to pay", paid.Delta, paid.Unit));
			}
			stat.Substract (paid.Delta);
			// The changed stats object is passed to UpdateStats only after the subtraction has
			// succeeded.
			UserStatsService.UpdateStats (stats);
			return new[] { paid };
		}

		public override IEnumerable<ITradeValue> PreProcessReward (ITradeValue value, IOperationContext context)
		{
			return new[] { Resolve ((UserStatTradeValue)value, context, 1) };
		}

		public override IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			UserStatTradeValue given = Resolve ((UserStatTradeValue)value, context, quantity);
			UserStats stats = UserStatsService.GetStats ();
			GetStat (stats, given.Unit).Add (given.Delta);
			UserStatsService.UpdateStats (stats);
			return new[] { given };
		}

		/// <summary>
		/// The amount of one of the value in this operation; the game may scale some stats.
		/// </summary>
		protected virtual int GetDelta (UserStatTradeValue value, IOperationContext context)
		{
			return value.Delta;
		}

		private UserStatTradeValue Resolve (UserStatTradeValue value, IOperationContext context, int quantity)
		{
			// Example: a delta of 5 and a quantity of 3 give a value of 15, with the same unit and
			// category.
			return new UserStatTradeValue (value.Unit, GetDelta (value, context) * quantity) { Category = value.Category };
		}

		private static IStat GetStat (UserStats stats, IStatUnit unit)
		{
			IStat stat = stats.GetStat<IStat> (unit);
			if (stat == null) {
				throw new InvalidOperationException ("The player has no stat " + unit);
			}
			return stat;
		}
	}
}
