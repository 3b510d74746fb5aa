/*
 * A can-do result that always reports failure and carries no other data.
 */
using Calnorex.Commons.Facades.Results;

namespace Calnorex.Game.Facades.Results
{
    public class UnreachableMissionResult : ICanDoItResult
    {
        public bool Success
        {
            get { return false; }
        }
    }
}
