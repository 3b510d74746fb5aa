/*
 * Moments that can trigger a unit skill, from combat start through hits and kills; None is last,
 * so the default is OnCombatStart.
 */
namespace Calnorex.Game.Models.Units.Definitions
{
    public enum SkillTrigger
    {
        OnCombatStart,
        OnWaveStart,
        OnRoundStart,
        OnRoundEnd,
        OnGetHit,
        OnGetDamaged,
        OnKill,
        OnHit,
        OnUnitKilled,
        None,
    }
}
