using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Models.Assets;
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
            // List order follows the configuration order. Duplicates are kept.
            var assets = new List<AssetDefinition>();
            var mapper = new AssetDefinitionMapper(assets);
            context.mappers.Push(mapper);
            {
                yield return mapper.MapList(config.Assets, context);
                foreach (AssetDefinitionDto asset in config.Assets)
                {
                    AssetDefinition assetDefinition = mapper.Get(asset) as AssetDefinition;
                    assets.Add(assetDefinition);
                }
            }
            // Published before the mapper is popped, whereas the other parsers pop first.
            context.definitions.Assets = assets;
            context.mappers.Pop();
        }
    }
}
