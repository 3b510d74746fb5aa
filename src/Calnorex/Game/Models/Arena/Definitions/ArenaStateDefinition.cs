/*
 * Acts both as a named capability and as a factory for each item's dynamic arena state;
 * CreateCapability ignores the id, definition, position and extra arguments.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Game.Models.Capabilities.Arena;

namespace Calnorex.Game.Models.Arena.Definitions
{
    /// <summary>
    /// A definition for the state of the arena for a unit.
    /// </summary>
    public class ArenaStateDefinition : ICapability, IDynamicCapabilityFactory
    {
        public string Name { get { return "ArenaStateDefinition"; } }

        public IDynamicCapability CreateCapability(int id, ItemDefinition definition, TilePosition position, Dictionary<string, object> info, params object[] extraInfo)
        {
            // The new state keeps a reference to this definition and to the given info map.
            return new ItemArenaState(this, info);
        }
    }
}
