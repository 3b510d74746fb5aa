/*
 * A condition tested against a stateful object, which also exposes a time reference called
 * TimeConsumed.
 */
using Calnorex.Commons.Models.Capabilities.States;

namespace Calnorex.Commons.Models.States.Transitions.Conditions
{
    public interface ITransitionCondition
    {
        ITimeReference TimeConsumed { get; }
        bool IsMet(IStateful stateful);
    }
}
