/*
 * Attack kinds; None is declared last, so default(AttackType) is Melee, not None.
 */
namespace Calnorex.Game.Models.Units
{
    public enum AttackType
    {
        Melee,
        Ranged,
        Spell,
        None,
    }
}
