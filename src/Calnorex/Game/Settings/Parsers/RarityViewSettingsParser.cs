/*
 * Parses the rarity view config into RarityViewSettings, mapping each DTO with RarityViewMapper
 * and indexing the results by category. Map is an iterator that yields after every entry, so the
 * caller can spread the work over steps. context.Settings is set only after the last entry.
 */
using System.Collections;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Rarities;
using Calnorex.Game.Settings.Parsers.Dtos.Rarities;
using Calnorex.Game.Settings.Parsers.Rarities;
using Calnorex.Game.Settings.Views;

namespace Calnorex.Game.Settings.Parsers
{
    public class RarityViewSettingsParser : BaseSettingsParser<RarityViewGonfigDto>
    {

        public RarityViewSettingsParser(string path) : base(path) { }

        protected override IEnumerator Map(RarityViewGonfigDto config, ParserContext context)
        {
            var definitionsDic = new System.Collections.Generic.Dictionary<RarityCategory, RarityViewDefinition>();
            var mapper = MapperFactory.Get<RarityViewMapper>();
            foreach (var dto in config.Rarities)
            {
                var definition = mapper.Map(dto);
                // The indexer overwrites, so a later rarity with the same category replaces the
                // earlier one instead of throwing.
                definitionsDic[definition.Category] = definition;
                yield return null;
            }

            context.Settings = new RarityViewSettings(definitionsDic);
        }
    }
}
