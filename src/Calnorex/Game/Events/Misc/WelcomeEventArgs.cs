/*
 * Event named WELCOME that holds no data; it serves only as a signal.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Misc
{
    public class WelcomeEventArgs : BasicEventArgs
    {
        public WelcomeEventArgs() {}

        public override string Name { get { return "WELCOME"; } }
    }
}
