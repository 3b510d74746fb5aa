/*
 * Describes an item's move between two tile positions as a MOVE_ITEM event targeted at the item's
 * id. Unlike the counter events, it calls the base constructor with no arguments.
 */
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Events.Grids
{
    /// <summary>
    /// An item moved on its grid; sent for the item's id.
    /// </summary>
    public class MoveItemEventArgs : BasicEventArgs
    {
        public MoveItemEventArgs(Item item, TilePosition fromPosition, TilePosition toPosition)
        {
            Item = item;
            FromPosition = fromPosition;
            ToPosition = toPosition;
        }

        public override string Name
        {
            get { return "MOVE_ITEM"; }
        }

        public override object TargetId
        {
            // Item.Id is read each time TargetId is asked for, not captured when the event is
            // built.
            get { return Item.Id; }
        }

        public Item Item { get; private set; }

        public TilePosition FromPosition { get; private set; }

        public TilePosition ToPosition { get; private set; }
    }
}
