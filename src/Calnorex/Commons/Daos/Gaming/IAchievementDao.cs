/*
 * Looks up achievements by string id and inserts them, using Unity's social platform achievement
 * type.
 */
#region

using UnityEngine.SocialPlatforms;
using Calnorex.Commons.Models.Gaming;

#endregion

namespace Calnorex.Commons.Daos.Gaming
{
    public interface IAchievementDao
    {
        IAchievement Get(string id);

        void Insert(IAchievement achievement);
    }
}
