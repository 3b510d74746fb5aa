#region

using Calnorex.Commons.Functions;

#endregion

namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// A trade value of a quantity of something of a code; when it has a function, the quantity
    /// is worked out from the operation instead.
    /// </summary>
    public abstract class QuantityTradeValue : TradeValue
    {
        protected QuantityTradeValue(int code, int quantity)
        {
            Code = code;
            Quantity = quantity;
        }

        public int Code { get; private set; }

        public int Quantity { get; private set; }

        public IFunction<double, double> Function { get; set; }
    }
}
