/*
 * A can-do result that always reports failure and carries no further data.
 */
using Calnorex.Commons.Facades.Results;

namespace Calnorex.Game.Facades.Results
{
    public class InsufficientUnitsResult : ICanDoItResult
    {
        public bool Success
        {
            get { return false; }
        }
    }
}
