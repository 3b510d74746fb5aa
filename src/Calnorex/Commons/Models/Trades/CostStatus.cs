namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// Whether a cost can be paid: the trade value asked, and how much of it is missing (0 when
    /// it can be paid).
    /// </summary>
    public class CostStatus
    {
        public CostStatus(ITradeValue tradeValue, int missingQuantity)
        {
            TradeValue = tradeValue;
            MissingQuantity = missingQuantity;
        }

        public ITradeValue TradeValue { get; private set; }

        public int MissingQuantity { get; private set; }

        public bool IsMet
        {
            get { return MissingQuantity <= 0; }
        }
    }
}
