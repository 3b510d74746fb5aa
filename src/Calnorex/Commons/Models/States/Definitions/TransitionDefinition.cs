#region

using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.States.Transitions.Conditions;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.States.Definitions
{
    /// <summary>
    /// A move between two states (item settings, "transition"). A transition with a condition
    /// (a time in the state, a date) is taken as soon as the condition is met; one without is
    /// taken when the action of its name is run. A retroactive transition starts the next state
    /// when its condition was met rather than when it is noticed.
    /// </summary>
    public class TransitionDefinition : ITransitionDefinition
    {
        public TransitionDefinition(string name, IStatefulStateDefinition fromState, IStatefulStateDefinition toState,
            CompositeAndTransitionCondition condition, bool retroactive, Lock lockObject, ITradeValue cost, ITradeValue reward, StateCounters counters)
        {
            Name = name;
            FromState = fromState;
            ToState = toState;
            Condition = condition;
            Retroactive = retroactive;
            Lock = lockObject;
            Cost = cost;
            Reward = reward;
            Counters = counters ?? new StateCounters();
        }

        public string Name { get; private set; }

        public IStatefulStateDefinition FromState { get; private set; }

        public IStatefulStateDefinition ToState { get; private set; }

        public CompositeAndTransitionCondition Condition { get; private set; }

        public bool Retroactive { get; private set; }

        public Lock Lock { get; private set; }

        public ITradeValue Cost { get; private set; }

        public ITradeValue Reward { get; private set; }

        public StateCounters Counters { get; private set; }

        /// <summary>
        /// Whether the transition is taken by itself, without an action.
        /// </summary>
        public bool IsAutomatic
        {
            get { return !Condition.IsEmpty || string.IsNullOrEmpty(Name); }
        }

        public bool IsMet(IStateful stateful)
        {
            return Condition.IsMet(stateful);
        }
    }
}
