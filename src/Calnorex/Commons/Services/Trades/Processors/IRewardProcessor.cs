/*
 * Reward counterpart of ICostProcessor without a status query: PreProcessReward takes no quantity,
 * and ProcessReward takes one.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Services.Trades.Processors
{
	public interface IRewardProcessor
	{
		IEnumerable<ITradeValue> PreProcessReward (ITradeValue value, IOperationContext context);

		IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity);
	}
}
