/*
 * Maps the hair and skin color lists into two dictionaries keyed by color id and stores both as
 * hero customization settings. The mapper returns each definition directly, tagged with its color
 * type, and the enumerator yields once between the two lists.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.HeroCustomization;
using Calnorex.Game.Settings.HeroCustomization;
using Calnorex.Game.Settings.Parsers.Dtos.HeroCustomization;
using Calnorex.Game.Settings.Parsers.HeroCustomization;

namespace Calnorex.Game.Settings.Parsers
{
    public class HeroCustomizationSettingsParser : BaseSettingsParser<HeroCustomizationConfigDto>
    {
        public HeroCustomizationSettingsParser(string path)
            : base(path)
        {
        }

        protected override IEnumerator Map(HeroCustomizationConfigDto config, ParserContext context)
        {
            var mapper = MapperFactory.Get<HeroCustomizationColorDefinitionMapper>();
            var heroCustomizationColorDefinitionsHair = new Dictionary<int, HeroCustomizationColorDefinition>();

            foreach (var color in config.HairColors)
            {
                // Add throws on a duplicate id within the hair colors; the same id may still
                // appear in both lists, since each list has its own dictionary.
                heroCustomizationColorDefinitionsHair.Add(color.Id, mapper.Map(color, HeroCustomizationColorType.Hair));
            }
            yield return null;

            var heroCustomizationColorDefinitionsSkin = new Dictionary<int, HeroCustomizationColorDefinition>();
            foreach (var color in config.SkinColors)
            {
                heroCustomizationColorDefinitionsSkin.Add(color.Id, mapper.Map(color, HeroCustomizationColorType.Skin));
            }
            // Skin colors are passed first and hair colors second.
            context.Settings = new HeroCustomizationSettings(heroCustomizationColorDefinitionsSkin, heroCustomizationColorDefinitionsHair);
        }
    }
}
