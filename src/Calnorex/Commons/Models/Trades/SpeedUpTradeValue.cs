namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// Pays to skip the time the item has left in its state (to the transition named, or the
    /// state's timed one), at the prices of the speed-up of Code.
    /// </summary>
    public class SpeedUpTradeValue : TradeValue
    {
        public SpeedUpTradeValue(string code, bool wakeUp, string timeTransition)
        {
            Code = code;
            WakeUp = wakeUp;
            TimeTransition = timeTransition;
        }

        public override string Name
        {
            get { return "speedUp"; }
        }

        public string Code { get; private set; }

        /// <summary>
        /// Whether the time machines wake up once the time is skipped.
        /// </summary>
        public bool WakeUp { get; private set; }

        public string TimeTransition { get; private set; }
    }
}
