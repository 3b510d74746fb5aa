/*
 * Event named SELECT_SUMMON_BALLS carrying the chosen ball ids as a sequence, which is stored as
 * passed and not enumerated here.
 */
using System.Collections.Generic;
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.SummonBalls
{
    public class SelectSummonBallsEventArgs : BasicEventArgs
    {
        public override string Name { get { return "SELECT_SUMMON_BALLS"; } }

        public IEnumerable<int> SelectedBalls { get; private set; }

        public SelectSummonBallsEventArgs(IEnumerable<int> selectedBalls)
        {
            SelectedBalls = selectedBalls;
        }
    }
}
