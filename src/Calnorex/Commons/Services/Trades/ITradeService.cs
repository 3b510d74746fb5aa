/*
 * Trade handling for an ITradeValue within an IOperationContext. The Get methods return cost
 * statuses, cost values or reward values, and ProcessCost and ProcessReward process them; quantity
 * defaults to 1 in each. GetTradeValues returns values of type T from one value or a sequence,
 * with an optional category that defaults to null.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Services.Trades
{
	public interface ITradeService
	{
		IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity = 1);

		IEnumerable<ITradeValue> GetCostValues (ITradeValue value, IOperationContext context, int quantity = 1);

		IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity = 1);

		IEnumerable<ITradeValue> GetRewardValues (ITradeValue value, IOperationContext context, int quantity = 1);

		IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity = 1);

		IEnumerable<T> GetTradeValues<T> (ITradeValue value, string category = null) where T : ITradeValue;

		IEnumerable<T> GetTradeValues<T> (IEnumerable<ITradeValue> values, string category = null) where T : ITradeValue;
	}
}
