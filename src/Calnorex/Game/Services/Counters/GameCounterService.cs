/*
 * Adds a single-counter read to the shared counter service, going through the inherited DAO viewed
 * as its game interface.
 */
using Calnorex.Commons.Models.Counters;
using Calnorex.Commons.Services.Counters;
using Calnorex.Game.Daos.Counters;

namespace Calnorex.Game.Services.Counters
{
    public class GameCounterService : CounterService, IGameCounterService
    {
        protected IGameCounterDao GameCounterDao
        {
            // A direct cast, so it throws InvalidCastException if CounterDao holds another type.
            get { return (IGameCounterDao) CounterDao; }
        }

        public int GetValue(long userId, int code)
        {
            var counter = GameCounterDao.Get(userId, code);
            // A counter that was never stored reads as 0.
            return counter == null ? 0 : counter.Value;
        }
    }
}
