/*
 * Adds game-specific capabilities to the common item definition mapping. The base
 * ItemDefinitionMapper first builds the definition from the DTO and the tile collisions. Then each
 * producer, arena state or rarity section present in the DTO is mapped by its own mapper from
 * MapperFactory and attached through AddCapability.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Items;
using Calnorex.Game.Settings.Parsers.Mappers.Arena;
using Calnorex.Game.Settings.Parsers.Mappers.Producers;
using Calnorex.Game.Settings.Parsers.Rarities;

namespace Calnorex.Game.Settings.Parsers.Mappers.Items
{
    public class GameItemDefinitionMapper : ItemDefinitionMapper
    {
        #region ''Operations''

        public override ItemDefinition Map(ItemDefinitionDto dto, Dictionary<string, TileCollision> collisions)
        {
            // The base definition has to exist before any capability can be attached to it.
            ItemDefinition itemDefinition = base.Map(dto, collisions);

            // Absent sections are skipped, so an item receives only the capabilities its DTO
            // describes.
            if (dto.Producer != null)
            {
                itemDefinition.AddCapability(
                    MapperFactory.Get<ProducerDefinitionMapper>().Map(dto.Producer)
                    );
            }

            if (dto.ArenaState != null)
            {
                itemDefinition.AddCapability(
                    MapperFactory.Get<ArenaStateMapper>().Map(dto.ArenaState)
                    );
            }

            if (dto.Rarity != null)
            {
                itemDefinition.AddCapability(
                    MapperFactory.Get<RarityMapper>().Map(dto.Rarity)
                    );
            }

            return itemDefinition;
        }

        #endregion
    }
}
