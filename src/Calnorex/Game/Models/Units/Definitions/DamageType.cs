/*
 * Damage kinds; None sits last, so an unset DamageType is Physical rather than None.
 */
namespace Calnorex.Game.Models.Units.Definitions
{
    public enum DamageType
    {
        Physical,
        Magic,
        Burn,
        Poison,
        Frost,
        Electricity,
        Stone,
        Daze,
        Bleed,
        Critical,
        None,
    }
}
