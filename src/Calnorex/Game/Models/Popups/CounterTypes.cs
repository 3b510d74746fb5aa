namespace Calnorex.Game.Models.Popups
{
    /// <summary>
    /// Codes of the counters that the popups keep.
    /// </summary>
    public static class CounterTypes
    {
        /// <summary>
        /// The player's answer to the rating popup, a RateApplicationStates value.
        /// </summary>
        public const int RATE_LIKE = 36;
    }
}
