#region

using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.States.Definitions
{
    /// <summary>
    /// An action of a state (item settings, "action"): what it costs, what it gives, the lock
    /// that must be open, and the counters it adds to.
    /// </summary>
    public class StateActionDefinition : IStateActionDefinition
    {
        public StateActionDefinition(string type, bool isInternal, int time, Lock lockObject, ITradeValue cost, ITradeValue reward, StateCounters counters)
        {
            Type = type;
            IsInternal = isInternal;
            Time = time;
            Lock = lockObject;
            Cost = cost;
            Reward = reward;
            Counters = counters ?? new StateCounters();
        }

        public string Type { get; private set; }

        public bool IsInternal { get; private set; }

        /// <summary>
        /// Seconds; 0 when the action takes no time.
        /// </summary>
        public int Time { get; private set; }

        public Lock Lock { get; private set; }

        public ITradeValue Cost { get; private set; }

        public ITradeValue Reward { get; private set; }

        public StateCounters Counters { get; private set; }
    }
}
