namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// A quantity of an item kept in a depot: the depot of the item the operation is on, or of
    /// the item of DepotItemCode, or one of the DepotItemScope kind.
    /// </summary>
    public class DepotTradeValue : QuantityTradeValue
    {
        public DepotTradeValue(int code, int quantity, string depotItemScope, int? depotItemCode) : base(code, quantity)
        {
            DepotItemScope = depotItemScope;
            DepotItemCode = depotItemCode;
        }

        public override string Name
        {
            get { return "depot"; }
        }

        public string DepotItemScope { get; private set; }

        public int? DepotItemCode { get; private set; }
    }
}
