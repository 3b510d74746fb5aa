namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// A cost in stock that, when the stock is short, may be paid with what buying the missing
    /// part costs.
    /// </summary>
    public class BuyableStockTradeValue : QuantityTradeValue
    {
        public BuyableStockTradeValue(int code, int quantity) : base(code, quantity)
        {
        }

        public override string Name
        {
            get { return "buyableStock"; }
        }
    }
}
