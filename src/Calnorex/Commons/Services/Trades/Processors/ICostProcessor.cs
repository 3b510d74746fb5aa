/*
 * Cost handling for one ITradeValue: report cost statuses for a quantity, pre-process it into
 * other trade values, and process it for a quantity. Only PreProcessCost takes no quantity.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Services.Trades.Processors
{
	public interface ICostProcessor
	{
		IEnumerable<CostStatus> GetCostsStatus (ITradeValue value, IOperationContext context, int quantity);

		IEnumerable<ITradeValue> PreProcessCost (ITradeValue value, IOperationContext context);

		IEnumerable<ITradeValue> ProcessCost (ITradeValue value, IOperationContext context, int quantity);
	}
}
