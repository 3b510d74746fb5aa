using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Models.Rankings.Definitions
{
    /// <summary>
    /// A ranking of the arena settings: its size, and the reward of each range of positions, by
    /// the first position of the range (null past the rewarded ones).
    /// </summary>
    public class RankingDefinition
    {
        private readonly RangeDictionary<int, ITradeValue> rewards = new RangeDictionary<int, ITradeValue>(true);

        public RankingDefinition(int id, int size)
        {
            Id = id;
            Size = size;
        }

        public int Id { get; private set; }

        public int Size { get; private set; }

        public void AddReward(int from, ITradeValue reward)
        {
            rewards.Add(from, reward);
        }

        /// <summary>
        /// The rewards by the first position of their range, from the first.
        /// </summary>
        public IEnumerable<KeyValuePair<int, ITradeValue>> GetRewards()
        {
            return rewards;
        }

        /// <summary>
        /// Null for a position that no range rewards.
        /// </summary>
        public ITradeValue GetReward(int position)
        {
            return rewards.Get(position);
        }
    }
}
