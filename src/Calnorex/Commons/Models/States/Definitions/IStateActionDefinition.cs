using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Models.States.Definitions
{
    /// <summary>
    /// An action that can be run on a stateful while in a given state, with its lock, cost and
    /// reward.
    /// </summary>
    public interface IStateActionDefinition
    {
        /// <summary>
        /// Retrieves the action unique name.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Counters to use while execting this action.
        /// </summary>
        StateCounters Counters { get; }

        /// <summary>
        /// Lock restriction.
        /// </summary>
        Lock Lock { get; }

        /// <summary>
        /// Cost of executing the action.
        /// </summary>
        ITradeValue Cost { get; }

        /// <summary>
        /// Reward when executing this action.
        /// </summary>
        ITradeValue Reward { get; }

        /// <summary>
        /// If true, the action is only used internally, so it won't appear on any action list Get method.
        /// Ex: TransformationAction
        /// </summary>
        bool IsInternal { get; }
    }
}
