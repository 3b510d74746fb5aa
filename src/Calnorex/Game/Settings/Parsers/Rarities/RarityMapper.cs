/*
 * Maps a rarity DTO to a RarityDefinition from its category and selector weight, with no parsing
 * or defaults; Map is virtual, so a subclass can change how a rarity is built.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Settings.Parsers.Dtos.Rarities;

namespace Calnorex.Game.Settings.Parsers.Rarities
{
    /// <summary>
    /// Mapeia as raridades
    /// </summary>
    public class RarityMapper : IMapper<RarityDefinition, RarityDto>
    {
        /// <summary>
        /// Mapeia uma raridade
        /// </summary>
        public virtual RarityDefinition Map(RarityDto dto)
        {
            var result = new RarityDefinition(dto.Category, dto.SelectorWeight);
            return result;
        }
    }
}
