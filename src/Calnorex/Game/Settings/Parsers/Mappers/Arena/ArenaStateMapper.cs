/*
 * Returns a new ArenaStateDefinition built with its parameterless constructor for each arena state
 * DTO given.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Arena;

namespace Calnorex.Game.Settings.Parsers.Mappers.Arena
{
    public class ArenaStateMapper : IMapper<ArenaStateDefinition, ArenaStateDto>
    {
        public virtual ArenaStateDefinition Map(ArenaStateDto dto)
        {
            return new ArenaStateDefinition();
        }
    }
}
