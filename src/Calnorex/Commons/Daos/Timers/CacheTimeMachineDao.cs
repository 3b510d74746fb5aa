using Calnorex.Commons.Models.Timers;

namespace Calnorex.Commons.Daos.Timers
{
    /// <summary>
    /// The running time machines, kept in memory by code.
    /// </summary>
    public class CacheTimeMachineDao : DictionaryCacheDao<int, TimeMachine>, ITimeMachineDao
    {
        protected override int GetKey(TimeMachine timeMachine)
        {
            return timeMachine.Code;
        }
    }
}
