/*
 * Builds an AssetDefinition from an asset DTO, passing item code, level and prefab path straight
 * through.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Assets;
using Calnorex.Game.Settings.Parsers.Dtos.Assets;

namespace Calnorex.Game.Settings.Parsers.Assets
{
    public class AssetDefinitionMapper : IMapper<AssetDefinition, AssetDefinitionDto>
    {
        public virtual AssetDefinition Map(AssetDefinitionDto dto)
        {
            // A missing instance count becomes 1; any given value, even 0, is kept.
            int instances = !dto.Instances.HasValue ? 1 : dto.Instances.Value;
            AssetDefinition def = new AssetDefinition(dto.ItemCode, dto.Level, dto.PrefabPath, instances);
            return def;
        }
    }
}
