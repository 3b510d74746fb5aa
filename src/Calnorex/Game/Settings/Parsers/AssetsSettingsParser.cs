/*
 * Maps each asset DTO to an AssetDefinition in file order, yields once, then sets AssetsSettings
 * from the whole list; nothing is set if the enumerator is not advanced past the yield.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Assets;
using Calnorex.Game.Settings.Assets;
using Calnorex.Game.Settings.Parsers.Assets;
using Calnorex.Game.Settings.Parsers.Dtos.Assets;

namespace Calnorex.Game.Settings.Parsers
{
    public class AssetsSettingsParser : BaseSettingsParser<AssetsConfigDto>
    {
        public AssetsSettingsParser(string path)
            : base(path)
        {
        }

        protected override IEnumerator Map(AssetsConfigDto config, ParserContext context)
        {
            var assets = new List<AssetDefinition>();
            var mapper = MapperFactory.Get<AssetDefinitionMapper>();
            // Duplicates are not checked here; every DTO becomes a list entry.
            foreach (AssetDefinitionDto asset in config.Assets)
            {
                assets.Add(mapper.Map(asset));
            }
            yield return null;
            context.Settings = new AssetsSettings(assets);
        }
    }
}
