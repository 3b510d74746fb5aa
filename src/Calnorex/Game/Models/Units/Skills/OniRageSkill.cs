/*
 * An attack skill that can trigger only while its own unit's HpRatio is 0.5 or less. It reads
 * this.Unit, so the skill must be bound to a unit.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Units.Skills
{
    public class OniRageSkill : AttackSkill
    {
        public OniRageSkill()
        {
        }

        public override bool CanTrigger(Unit triggerer, AttackResult result)
        {
            return this.Unit.HpRatio <= 0.5f && base.CanTrigger(triggerer, result);
        }
    }
}
