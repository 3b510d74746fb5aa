using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Events.Grids
{
    /// <summary>
    /// An item was placed on a grid; sent for the item's id.
    /// </summary>
    public class PlaceItemEventArgs : BasicEventArgs
    {
        public PlaceItemEventArgs(Item item)
        {
            Item = item;
        }

        public override string Name
        {
            get { return "PLACE_ITEM"; }
        }

        public override object TargetId
        {
            get { return Item.Id; }
        }

        public Item Item { get; private set; }
    }
}
