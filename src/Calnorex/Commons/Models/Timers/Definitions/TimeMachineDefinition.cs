#region

using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.Timers.Definitions
{
    /// <summary>
    /// A clock that is awake for AwakeTimeSpan seconds, then asleep for AsleepTimeSpan, over and
    /// over, from InitialTimeSpan seconds after it is created (timer settings, "timemachine").
    /// One with no awake span stays awake once it wakes. Things that spawn with time follow it.
    /// </summary>
    public class TimeMachineDefinition
    {
        public TimeMachineDefinition(int code, int? awakeTimeSpan, int asleepTimeSpan, int initialTimeSpan, bool autoCreate,
            Lock lockObject, ITradeValue forceAwakeCost, ITradeValue forceSleepCost)
        {
            Code = code;
            AwakeTimeSpan = awakeTimeSpan;
            AsleepTimeSpan = asleepTimeSpan;
            InitialTimeSpan = initialTimeSpan;
            AutoCreate = autoCreate;
            Lock = lockObject;
            ForceAwakeCost = forceAwakeCost;
            ForceSleepCost = forceSleepCost;
        }

        public int Code { get; private set; }

        public int? AwakeTimeSpan { get; private set; }

        public int AsleepTimeSpan { get; private set; }

        public int InitialTimeSpan { get; private set; }

        public bool AutoCreate { get; private set; }

        public Lock Lock { get; private set; }

        public ITradeValue ForceAwakeCost { get; private set; }

        public ITradeValue ForceSleepCost { get; private set; }
    }
}
