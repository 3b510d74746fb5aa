#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.Stats.Definitions
{
    /// <summary>
    /// The days a player comes back in a row, with the reward of each day.
    /// </summary>
    public class DailyBonusStatDefinition : IStatDefinition
    {
        public DailyBonusStatDefinition(IStatUnit unit, IDictionary<int, ITradeValue> rewards)
        {
            Unit = unit;
            Rewards = rewards;
        }

        public IStatUnit Unit { get; private set; }

        /// <summary>
        /// The reward of each day, by the day's number.
        /// </summary>
        public IDictionary<int, ITradeValue> Rewards { get; private set; }
    }
}
