using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Events.Grids
{
    /// <summary>
    /// An item was taken off its grid; sent for the item's id.
    /// </summary>
    public class RemovePlacedItemEventArgs : BasicEventArgs
    {
        public RemovePlacedItemEventArgs(Item item)
        {
            Item = item;
        }

        public override string Name
        {
            get { return "REMOVE_PLACED_ITEM"; }
        }

        public override object TargetId
        {
            get { return Item.Id; }
        }

        public Item Item { get; private set; }
    }
}
