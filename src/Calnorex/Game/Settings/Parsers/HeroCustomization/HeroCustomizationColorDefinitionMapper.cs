/*
 * Turns a color configuration DTO and a color type into a HeroCustomizationColorDefinition. The
 * HexToColor extension converts the selector, male shader and female shader hex strings into color
 * values.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.HeroCustomization;
using Calnorex.Game.Settings.Parsers.Dtos.HeroCustomization;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Game.Settings.Parsers.HeroCustomization
{
    public class HeroCustomizationColorDefinitionMapper : IMapper<HeroCustomizationColorDefinition, HeroCustomizationColorConfigDto, HeroCustomizationColorType>
    {
        #region ''Operations''

        public virtual HeroCustomizationColorDefinition Map(HeroCustomizationColorConfigDto source, HeroCustomizationColorType type)
        {
            // The color type comes from the caller, not from the DTO.
            return new HeroCustomizationColorDefinition(source.Id, source.Name, type, source.SelectorColor.HexToColor(), source.MaleShaderColor.HexToColor(), source.FemaleShaderColor.HexToColor());
        }

        #endregion
    }
}
