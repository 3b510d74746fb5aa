/*
 * Serves user credentials from an in-memory cache keyed by user id through the base key-value
 * cache. GetAll yields that cache's values, and GetAllByUsersIds hands back the dictionary
 * GetCache returns.
 */
using System.Collections.Generic;
using Calnorex.Commons.Daos;
using Calnorex.Commons.Models.Socials;

namespace Calnorex.Commons.Daos.Socials
{
    public class CacheCredentialsDao : KeyValueCacheDao<long, Credentials>, ICredentialsDao
    {
        public IEnumerable<Credentials> GetAll()
        {
            var cache = GetCache();

            return cache.Values;
        }

        public Dictionary<long, Credentials> GetAllByUsersIds()
        {
            return GetCache();
        }

        public Credentials Get(long userId)
        {
            return GetValue(userId);
        }
    }
}
