using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Events.Items
{
    /// <summary>
    /// An item became an item of another code (keeping its id); sent for that id.
    /// </summary>
    public class TransformItemEventArgs : BasicEventArgs
    {
        public TransformItemEventArgs(Item fromItem, Item toItem)
        {
            FromItem = fromItem;
            ToItem = toItem;
        }

        public override string Name
        {
            get { return "TRANSFORM_ITEM"; }
        }

        public override object TargetId
        {
            get { return FromItem.Id; }
        }

        public Item FromItem { get; private set; }

        public Item ToItem { get; private set; }
    }
}
