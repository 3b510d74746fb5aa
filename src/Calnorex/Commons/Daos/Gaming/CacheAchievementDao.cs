/*
 * Caches achievements in memory keyed by id, so an achievement whose id already exists replaces
 * the old entry.
 */
using UnityEngine.SocialPlatforms;
namespace Calnorex.Commons.Daos.Gaming
{
    public class CacheAchievementDao : DictionaryCacheDao<string, IAchievement>, IAchievementDao
    {
        #region FILL
        protected override string GetKey(IAchievement achievement) {
            return achievement.id;
        }
        #endregion
    }
}
