/*
 * A named transition from one state definition to another, guarded by a composite condition and a
 * lock, with a cost and a reward; IsMet tests it against a given stateful object.
 */
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.States.Transitions.Conditions;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Models.States.Definitions
{
    public interface ITransitionDefinition
    {
        string Name { get; }
        IStatefulStateDefinition FromState { get; }
        IStatefulStateDefinition ToState { get; }
        CompositeAndTransitionCondition Condition { get; }
        Lock Lock { get; }
        ITradeValue Cost { get; }
        ITradeValue Reward { get; }

        bool IsMet(IStateful stateful);
    }
}
