using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Events.Interaction
{
    /// <summary>
    /// The player's item started to move; sent for the item's id.
    /// </summary>
    public class StartMoveItemEventArgs : BasicEventArgs
    {
        public StartMoveItemEventArgs(Item item)
        {
            Item = item;
        }

        public override string Name
        {
            get { return "START_MOVE_ITEM"; }
        }

        public override object TargetId
        {
            get { return Item.Id; }
        }

        public Item Item { get; private set; }
    }
}
