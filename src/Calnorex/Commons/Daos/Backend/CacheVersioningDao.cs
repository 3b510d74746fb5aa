/*
 * Set passes versioning data to the Insert inherited from the object cache base.
 */
using Calnorex.Commons.Models.Backend;
namespace Calnorex.Commons.Daos.Backend
{
    public class CacheVersioningDao : ObjectCacheDao<VersioningData>, IVersioningDao {
        public void Set(VersioningData versioningData) {
            Insert(versioningData);
        }
    }
}
