/*
 * Keeps gaming stats in an object cache; Set hands the stats to the inherited Insert.
 */
using Calnorex.Commons.Models.Gaming;
namespace Calnorex.Commons.Daos.Gaming
{
    public class CacheGamingStatsDao : ObjectCacheDao<GamingStats>, IGamingStatsDao
    {
        #region Commands
        public void Set(GamingStats stats) {
            Insert(stats);
        }
        #endregion
    }
}
