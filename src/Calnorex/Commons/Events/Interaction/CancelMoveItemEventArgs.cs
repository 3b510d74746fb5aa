using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Events.Interaction
{
    /// <summary>
    /// The player's item was put back where it was, its move cancelled; sent for the item's id.
    /// </summary>
    public class CancelMoveItemEventArgs : BasicEventArgs
    {
        public CancelMoveItemEventArgs(Item item)
        {
            Item = item;
        }

        public override string Name
        {
            get { return "CANCEL_MOVE_ITEM"; }
        }

        public override object TargetId
        {
            get { return Item.Id; }
        }

        public Item Item { get; private set; }
    }
}
