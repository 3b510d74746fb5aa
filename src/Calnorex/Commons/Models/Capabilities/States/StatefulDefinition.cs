#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.States.Definitions;

#endregion

namespace Calnorex.Commons.Models.Capabilities.States
{
    /// <summary>
    /// The states of a stateful item (item settings, "stateful"), in the order they were
    /// written; the first one is where a new item starts.
    /// </summary>
    public class StatefulDefinition : IStatefulDefinition
    {
        private readonly List<IStatefulStateDefinition> states;

        public StatefulDefinition(IEnumerable<IStatefulStateDefinition> states)
        {
            this.states = new List<IStatefulStateDefinition>(states);
        }

        public string Name
        {
            get { return "stateful"; }
        }

        public IStatefulStateDefinition InitialState
        {
            get { return states.Count > 0 ? states[0] : null; }
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public IStatefulStateDefinition GetState(int id)
        {
            return states.Find(state => state.Id == id);
        }

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public IStatefulStateDefinition GetState(string name)
        {
            return states.Find(state => state.Name == name);
        }

        public IEnumerable<IStatefulStateDefinition> GetStates()
        {
            return states;
        }

        public IDynamicCapability CreateCapability(int id, ItemDefinition definition, TilePosition position,
            Dictionary<string, object> info, params object[] extraInfo)
        {
            return new Stateful(this, info);
        }
    }
}
