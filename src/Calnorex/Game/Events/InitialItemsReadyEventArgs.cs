/*
 * Event named INITIAL_ITEMS_READY that holds no data; listeners react only to its dispatch.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events
{
    public class InitialItemsReadyEventArgs : BasicEventArgs
    {
        public InitialItemsReadyEventArgs() { }

        public override string Name
        {
            get { return "INITIAL_ITEMS_READY"; }
        }
    }
}
