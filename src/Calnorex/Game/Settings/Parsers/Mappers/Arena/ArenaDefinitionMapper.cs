/*
 * Copies an arena DTO's id and user start chance into a new ArenaDefinition; no other DTO field is
 * read.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Arena;

namespace Calnorex.Game.Settings.Parsers.Mappers.Arena
{
    public class ArenaDefinitionMapper : IMapper<ArenaDefinition, ArenaDefinitionDto>
    {
        public ArenaDefinition Map(ArenaDefinitionDto dto)
        {
            return new ArenaDefinition(dto.Id, dto.UserStartChance);
        }
    }
}
