/*
 * Target kinds; None is declared last, so default(TargetType) is Opponent.
 */
namespace Calnorex.Game.Models.Units
{
    public enum TargetType
    {
        Opponent,
        Ally,
        Both,
        Self,
        None,
    }
}
