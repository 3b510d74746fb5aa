/*
 * Maps an event to an optional long score.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Commons.Services.Gaming.Scorers
{
    public interface IScorer
    {
        #region operations

        long? GetScore(BasicEventArgs args);

        #endregion
    }
}
