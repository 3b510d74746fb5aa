/*
 * Extends ICounterDao with a lookup by user id and counter code.
 */
using Calnorex.Commons.Daos.Counters;
using Calnorex.Commons.Models.Counters;

namespace Calnorex.Game.Daos.Counters
{
	public interface IGameCounterDao : ICounterDao
	{
		Counter Get (long userId, int code);
	}
}
