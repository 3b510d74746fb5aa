using Calnorex.Commons.Models.Stats;

namespace Calnorex.Commons.Daos.Stats
{
    /// <summary>
    /// The player's stats, kept in memory.
    /// </summary>
    public class CacheUserStatsDao : IUserStatsDao, ICacheControl
    {
        private UserStats stats;

        /// <summary>
        /// Null until stats are inserted.
        /// </summary>
        public UserStats Get()
        {
            return stats;
        }

        public void Insert(UserStats stats)
        {
            this.stats = stats;
        }

        public void Update(UserStats stats)
        {
            this.stats = stats;
        }

        public void Delete()
        {
            stats = null;
        }

        public void ClearCache()
        {
            Delete();
        }
    }
}
