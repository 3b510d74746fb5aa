/*
 * Holds timers: adds a timer, removes one by string id, or clears them all.
 */
using Calnorex.Commons.Models.Timers;

namespace Calnorex.Commons.Daemons.Timers
{
    public interface ITimerManager
    {
        void Add(Timer timer);

        void Remove(string id);

        void Clear();
    }
}
