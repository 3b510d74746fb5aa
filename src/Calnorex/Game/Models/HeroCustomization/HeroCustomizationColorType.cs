/*
 * Hero color slots for customization; None is first, so an unset value is None.
 */
namespace Calnorex.Game.Models.HeroCustomization
{
    public enum HeroCustomizationColorType
    {
        None,
        Skin,
        Hair,
    }
}
