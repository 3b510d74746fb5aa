#region

using Calnorex.Commons.Models.Stocks;

#endregion

namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// A quantity of an item in the player's stock (resources, tools, builders, units, ...).
    /// </summary>
    public class StockTradeValue : QuantityTradeValue
    {
        public StockTradeValue(int code, int quantity, StockStrategy strategy) : base(code, quantity)
        {
            Strategy = strategy;
        }

        public override string Name
        {
            get { return "stock"; }
        }

        public StockStrategy Strategy { get; private set; }
    }
}
