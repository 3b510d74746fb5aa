#region

using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Facades.Results
{
    /// <summary>
    /// The outcome of an interaction with an item: whether it could be done (CanInteractResult,
    /// a LockedResult when a lock is shut), whether it was, and what it gave and cost.
    /// </summary>
    public class InteractResult
    {
        public InteractResult(ICanDoItResult canInteractResult)
        {
            CanInteractResult = canInteractResult;
            Success = canInteractResult.Success;
            Rewards = new ITradeValue[0];
            Costs = new ITradeValue[0];
        }

        public InteractResult(ICanDoItResult canInteractResult, OperationResult result) : this(canInteractResult)
        {
            Success = result.Success;
            Rewards = result.Rewards ?? Rewards;
            Costs = result.Costs ?? Costs;
        }

        public bool Success { get; private set; }

        public ICanDoItResult CanInteractResult { get; private set; }

        public IEnumerable<ITradeValue> Rewards { get; private set; }

        public IEnumerable<ITradeValue> Costs { get; private set; }
    }
}
