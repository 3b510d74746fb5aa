/*
 * Keeps the ids of early-unlocked locks in a list in memory only, without duplicates and in
 * insertion order. DeleteAll and ClearCache both empty it.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.Daos.Locks
{
    /// <summary>
    /// The ids of the locks opened early, kept in memory.
    /// </summary>
    public class CacheEarlyUnlockDao : IEarlyUnlockDao, ICacheControl
    {
        private readonly List<int> lockIds = new List<int>();

        public IList<int> GetAll()
        {
            // Returns the list itself, not a copy, so callers see later changes.
            return lockIds;
        }

        public void Insert(int lockId)
        {
            if (!lockIds.Contains(lockId))
            {
                lockIds.Add(lockId);
            }
        }

        public void DeleteAll()
        {
            lockIds.Clear();
        }

        public void ClearCache()
        {
            lockIds.Clear();
        }
    }
}
