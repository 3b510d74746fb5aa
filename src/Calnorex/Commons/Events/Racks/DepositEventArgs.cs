using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;

namespace Calnorex.Commons.Events.Racks
{
    /// <summary>
    /// Quantity items of Definition went into the depot item Depot; sent for the item's code.
    /// </summary>
    public class DepositItemEventArgs : BasicEventArgs
    {
        public DepositItemEventArgs(Item depot, ItemDefinition definition, int quantity) : base(quantity)
        {
            Depot = depot;
            Definition = definition;
            Quantity = quantity;
        }

        public override string Name
        {
            get { return "DEPOSIT_ITEM"; }
        }

        public override object TargetId
        {
            get { return Definition.Code; }
        }

        public Item Depot { get; private set; }

        public ItemDefinition Definition { get; private set; }

        public int Quantity { get; private set; }
    }

    /// <summary>
    /// Quantity items of Definition left the depot item Depot; sent for the item's code.
    /// </summary>
    public class RemoveDepositedItemEventArgs : DepositItemEventArgs
    {
        public RemoveDepositedItemEventArgs(Item depot, ItemDefinition definition, int quantity) : base(depot, definition, quantity)
        {
        }

        public override string Name
        {
            get { return "REMOVE_DEPOSITED_ITEM"; }
        }
    }
}
