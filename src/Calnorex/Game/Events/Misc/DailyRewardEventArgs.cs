/*
 * Event named DAILY_REWARD that holds no data; it serves only as a signal.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Misc
{
    public class DailyRewardEventArgs : BasicEventArgs
    {
        public DailyRewardEventArgs() { }

        public override string Name { get { return "DAILY_REWARD"; } }
    }
}
