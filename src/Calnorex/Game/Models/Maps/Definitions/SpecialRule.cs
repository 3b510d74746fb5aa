/*
 * Special map rules; None is declared first, so default(SpecialRule) is None.
 */
namespace Calnorex.Game.Models.Maps.Definitions
{
    public enum SpecialRule
    {
        None,
        Silence,
        CriticalMatch,
        Heartless,
        Powerless,
        Highlander,
        MysteriousEnemy,
    }
}
