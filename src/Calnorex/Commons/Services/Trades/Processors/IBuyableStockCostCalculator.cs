/*
 * Computes the trade values needed to buy a quantity of an int code within an operation context.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Services.Trades.Processors
{
	public interface IBuyableStockCostCalculator
	{
		IEnumerable<ITradeValue> CalculateCost (int code, int quantity, IOperationContext context);
	}
}
