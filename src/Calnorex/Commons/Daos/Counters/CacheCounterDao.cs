/*
 * Caches counters in memory keyed by their definition code, so counters that share a code replace
 * one another.
 */
using Calnorex.Commons.Models.Counters;
namespace Calnorex.Commons.Daos.Counters
{
    public class CacheCounterDao : DictionaryCacheDao<int, Counter>, ICounterDao
    {
        #region Fill
        protected override int GetKey(Counter counter) {
            return counter.Definition.Code;
        }
        #endregion
    }
}
