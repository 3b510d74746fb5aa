using System.Collections.Generic;

namespace Calnorex.Commons.Models.Gaming.Definitions
{
    /// <summary>
    /// A leaderboard of the gaming settings: its name in the game (AggregateId) and its id on
    /// each gaming network, by the network's name.
    /// </summary>
    public class LeaderboardDefinition
    {
        public LeaderboardDefinition(string aggregateId, Dictionary<string, string> ids)
        {
            AggregateId = aggregateId;
            Ids = ids;
        }

        public string AggregateId { get; private set; }

        public Dictionary<string, string> Ids { get; private set; }
    }
}
