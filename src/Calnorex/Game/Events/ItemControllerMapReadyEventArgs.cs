/*
 * Event named ITEM_CONTROLLER_MAP_READY that holds no data; listeners react only to its being
 * dispatched.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events
{
    public class ItemControllerMapReadyEventArgs : BasicEventArgs
    {
        public ItemControllerMapReadyEventArgs() { }

        public override string Name
        {
            get { return "ITEM_CONTROLLER_MAP_READY"; }
        }
    }
}
