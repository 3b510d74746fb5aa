using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Models.HeroCustomization;
using Calnorex.Game.Settings.Parsers.Dtos.HeroCustomization;
using Calnorex.Game.Settings.Parsers.HeroCustomization;

namespace Calnorex.Game.Settings.Parsers
{
    /// <summary>
    /// Maps hair and skin colour lists into two separate tables keyed by colour id.
    /// </summary>
    public class HeroCustomizationSettingsParser : BaseSettingsParser<HeroCustomizationConfigDto>
    {
        public HeroCustomizationSettingsParser(string path)
            : base(path)
        {
        }

        /// <summary>
        /// The hair table is pushed before the skin table, so consumers must pop in reverse order.
        /// </summary>
        protected override IEnumerator Map(HeroCustomizationConfigDto config, ParserContext context)
        {
            var mapper = new HeroCustomizationColorDefinitionMapper(context.Log);
            var heroCustomizationColorDefinitionsHair = new Dictionary<int, HeroCustomizationColorDefinition>();

            foreach (var color in config.HairColors)
            {
                yield return mapper.Map(color);
                var colorDefinition = (HeroCustomizationColorDefinition)context.Pop();
                // Keyed by the DTO's id, not the mapped definition, and a duplicate id throws.
                heroCustomizationColorDefinitionsHair.Add(color.Id, colorDefinition);
            }
            context.Push(heroCustomizationColorDefinitionsHair);

            var heroCustomizationColorDefinitionsSkin = new Dictionary<int, HeroCustomizationColorDefinition>();
            foreach (var color in config.SkinColors)
            {
                yield return mapper.Map(color);
                var colorDefinition = (HeroCustomizationColorDefinition)context.Pop();
                heroCustomizationColorDefinitionsSkin.Add(color.Id, colorDefinition);
            }
            context.Push(heroCustomizationColorDefinitionsSkin);
        }
    }
}
