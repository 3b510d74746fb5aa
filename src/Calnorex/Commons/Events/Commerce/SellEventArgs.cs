using Calnorex.Commons.Models.Capabilities;

namespace Calnorex.Commons.Events.Commerce
{
    /// <summary>
    /// Quantity of what is sellable (an item, a definition) were sold.
    /// </summary>
    public class SellEventArgs : BasicEventArgs
    {
        public SellEventArgs(ICapable sold, int quantity) : base(quantity)
        {
            Sold = sold;
            Quantity = quantity;
        }

        public override string Name
        {
            get { return "SELL"; }
        }

        public ICapable Sold { get; private set; }

        public int Quantity { get; private set; }
    }
}
