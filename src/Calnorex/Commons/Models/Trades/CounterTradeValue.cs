namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// An amount added to one of the player's counters.
    /// </summary>
    public class CounterTradeValue : QuantityTradeValue
    {
        public CounterTradeValue(int code, int quantity) : base(code, quantity)
        {
        }

        public override string Name
        {
            get { return "counter"; }
        }
    }
}
