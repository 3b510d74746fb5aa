/*
 * Builds a CategoryDefinition by passing the DTO's code, name, type, level and from value straight
 * to the constructor, with no defaults or checks.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Arena;

namespace Calnorex.Game.Settings.Parsers.Mappers.Arena
{
    public class CategoryDefinitionMapper : IMapper<CategoryDefinition, CategoryDefinitionDto>
    {
        public CategoryDefinition Map(CategoryDefinitionDto dto)
        {
            return new CategoryDefinition(
                dto.Code,
                dto.Name,
                dto.Type,
                dto.Level,
                dto.From);
        }
    }
}
