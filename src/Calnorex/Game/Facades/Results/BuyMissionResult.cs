/*
 * Reduces either a backend operation result or a can-do check to a single success flag, so both
 * paths yield one result type.
 */
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades.Results;

namespace Calnorex.Game.Facades.Results
{
    public class BuyMissionResult
    {
        public bool Success { get; private set; }

        public BuyMissionResult(OperationResult result)
        {
            this.Success = result.Success;
        }

        public BuyMissionResult(ICanDoItResult canBuyResult)
        {
            this.Success = canBuyResult.Success;
        }
    }
}
