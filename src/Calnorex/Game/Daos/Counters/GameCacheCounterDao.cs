/*
 * Get returns null for every user and code, so this cache variant never yields a counter.
 */
using Calnorex.Commons.Daos.Counters;
using Calnorex.Commons.Models.Counters;

namespace Calnorex.Game.Daos.Counters
{
	public class GameCacheCounterDao : CacheCounterDao, ICounterDao, IGameCounterDao
	{
		public Counter Get(long userId, int code)
		{
			return null;
		}
	}
}
