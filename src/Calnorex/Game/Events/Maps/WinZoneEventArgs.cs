/*
 * Event named WIN_ZONE that records a won zone: its zone type, whether it was already owned, and
 * the item involved.
 */
using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Items;
using Calnorex.Game.Models.Maps;

namespace Calnorex.Game.Events.Maps
{
    public class WinZoneEventArgs : BasicEventArgs
    {
        public override string Name { get { return "WIN_ZONE"; } }
        /// <summary>
        /// The target is the item's code, which is read from Item on each access.
        /// </summary>
        public override object TargetId { get { return Item.Code; } }

        public ZoneType ZoneType { get; private set; }
        public bool WasOwn { get; private set; }
        public Item Item { get; private set;  }

        public WinZoneEventArgs(ZoneType zoneType, bool wasOwn, Item item) : base(1)
        {
            ZoneType = zoneType;
            WasOwn = wasOwn;
            Item = item;
        }
    }
}
