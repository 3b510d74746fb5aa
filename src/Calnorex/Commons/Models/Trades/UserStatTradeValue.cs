/*
 * A trade value named "stats" that holds a stat unit and a signed change to it, both fixed when it
 * is built.
 */
#region

using Calnorex.Commons.Models.Stats;

#endregion

namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// An amount of one of the player's stats.
    /// </summary>
    public class UserStatTradeValue : TradeValue
    {
        public UserStatTradeValue(IStatUnit unit, int delta)
        {
            Unit = unit;
            // Delta is kept as given; nothing here checks its sign or range.
            Delta = delta;
        }

        public override string Name
        {
            get { return "stats"; }
        }

        public IStatUnit Unit { get; private set; }

        public int Delta { get; private set; }
    }
}
