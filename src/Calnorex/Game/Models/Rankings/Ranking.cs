using System.Collections.Generic;

namespace Calnorex.Game.Models.Rankings
{
    /// <summary>
    /// A ranking of a tournament as the server gives it: the users at the top, and the player's
    /// own place (null when the player is not ranked).
    /// </summary>
    public class Ranking
    {
        public Ranking(int id, IList<RankingUser> topUsers, RankingUser user)
        {
            Id = id;
            TopUsers = topUsers;
            User = user;
        }

        public int Id { get; private set; }

        public IList<RankingUser> TopUsers { get; private set; }

        public RankingUser User { get; private set; }
    }
}
