/*
 * An attack skill that triggers only right after its unit revives, and only while the wave or
 * combat is not yet complete.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class PhoenixReviveSkill : AttackSkill
    {
        public PhoenixReviveSkill()
        {
        }

        public override bool CanTrigger(Unit triggerer, AttackResult result)
        {
            return this.Unit.JustRevived && !this.Unit.combatManager.IsWaveOrCombatCompleted() && base.CanTrigger(triggerer, result);
        }
    }
}
