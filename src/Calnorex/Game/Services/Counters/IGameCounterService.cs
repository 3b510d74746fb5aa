/*
 * Adds a read of one counter, by user id and counter code, to the common counter service.
 */
using Calnorex.Commons.Services.Counters;

namespace Calnorex.Game.Services.Counters
{
    public interface IGameCounterService : ICounterService
    {
        int GetValue(long userId, int code);
    }
}
