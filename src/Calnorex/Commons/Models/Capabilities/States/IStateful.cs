using Calnorex.Commons.Models.States;
using Calnorex.Commons.Models.States.Definitions;

namespace Calnorex.Commons.Models.Capabilities.States
{
    /// <summary>
    /// Capability of an item that sits in one state at a time and moves between states through
    /// transitions, keeping counters per stateful.
    /// </summary>
    public interface IStateful : ICapability, IDynamicCapability, ITransferable
    {
        /// <summary>
        /// Stateful definition associated with this stateful object.
        /// </summary>
        IStatefulDefinition Definition { get; }
        
        /// <summary>
        /// Recovers the last known state for this stateful.
        /// </summary>
        IStatefulStateDefinition LastKnownState { get; }
        
        /// <summary>
        /// Returns the DateTime since when this stateful only was only in the current state.
        /// </summary>
        System.DateTime Since { get; }
        
        /// <summary>
        /// Counters related to the stateful.
        /// </summary>
        StateCounters Counters { get; }

        /// <summary>
        /// State id to transform to. Returns null if no transformation is required.
        /// </summary>
        int? TransformTo { get; }

        /// <summary>
        /// Determines if the state has to perform a transformation.
        /// </summary>
        bool HasToTransformItem();

        /// <summary>
        /// Determines is the the state has to be removed from the world.
        /// </summary>
        bool HasToRemoveItem(); 

        /// <summary>
        /// Executes an action of the current state.
        /// </summary>
        void PerformAction(IStateActionDefinition action);

        /// <summary>
        /// Tries to transition the stateful, returns true if the transition was successful. 
        /// On a successfull transition, counters related to that transition will be updated.
        /// </summary>
        bool ApplyTransition(ITransitionDefinition transition);
    }

    /// <summary>
    /// Shared, static description of a stateful: the set of states it can be in and the initial
    /// one.
    /// </summary>
    public interface IStatefulDefinition : ICapability, IDynamicCapabilityFactory
    {
        /// <summary>
        /// Initial state definition for states, that may not expire, this will be the state to associate.
        /// </summary>
        IStatefulStateDefinition InitialState { get; }

        /// <summary>
        /// Retrieves a stateful state definition from its id.
        /// </summary>
        IStatefulStateDefinition GetState(int id);

        /// <summary>
        /// Retrieves a stateful state definition from its name.
        /// </summary>
        IStatefulStateDefinition GetState(string name);

        /// <summary>
        /// Retrives all the states of this stateful definition.
        /// </summary>
        System.Collections.Generic.IEnumerable<IStatefulStateDefinition> GetStates();
    }
}
