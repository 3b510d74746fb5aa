/*
 * Describes a stateful item's change from one state definition to another as a CHANGE_STATE event
 * targeted at the item's id. Both states are stored as given and can be compared by listeners.
 */
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.States.Definitions;

namespace Calnorex.Commons.Events.States
{
    /// <summary>
    /// A stateful item went from one state to another; sent for the item's id.
    /// </summary>
    public class ChangeStateEventArgs : BasicEventArgs
    {
        public ChangeStateEventArgs(Item item, IStatefulStateDefinition oldState, IStatefulStateDefinition newState)
        {
            Item = item;
            OldState = oldState;
            NewState = newState;
        }

        public override string Name
        {
            get { return "CHANGE_STATE"; }
        }

        public override object TargetId
        {
            // Item.Id is read each time TargetId is asked for, not captured when the event is
            // built.
            get { return Item.Id; }
        }

        public Item Item { get; private set; }

        public IStatefulStateDefinition OldState { get; private set; }

        public IStatefulStateDefinition NewState { get; private set; }
    }
}
