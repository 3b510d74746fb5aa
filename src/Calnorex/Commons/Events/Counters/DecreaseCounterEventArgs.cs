/*
 * Describes a counter decrease as a DECREASE_COUNTER event whose target is the counter
 * definition's code. The quantity goes both to the base constructor and to Quantity.
 */
using Calnorex.Commons.Models.Counters;

namespace Calnorex.Commons.Events.Counters
{
    /// <summary>
    /// A counter went down by Quantity; sent for the counter's code.
    /// </summary>
    public class DecreaseCounterEventArgs : BasicEventArgs
    {
        public DecreaseCounterEventArgs(Counter counter, int quantity) : base(quantity)
        {
            Counter = counter;
            Quantity = quantity;
        }

        public override string Name
        {
            get { return "DECREASE_COUNTER"; }
        }

        public override object TargetId
        {
            get { return Code; }
        }

        public Counter Counter { get; private set; }

        public int Code
        {
            // Read through Counter on every access, so a counter without a definition fails here,
            // not in the constructor.
            get { return Counter.Definition.Code; }
        }

        public int Quantity { get; private set; }
    }
}
