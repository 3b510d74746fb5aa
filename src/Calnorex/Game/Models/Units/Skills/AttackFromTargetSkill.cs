/*
 * A triggered attack that does not fire once its triggerer is dead. When triggered by a hit, its
 * view result starts from the first target of the triggering attack.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class AttackFromTargetSkill : TriggerAttackSkill
    {

        public AttackFromTargetSkill()
        {
        }

        public override bool CanTrigger(Unit triggerer, AttackResult result)
        {
            return !triggerer.Dead && base.CanTrigger(triggerer, result);
        }

        protected override AttackResult UpdateAttackViewResult(AttackResult result, SkillTriggerData triggerData, List<CombatSquad> targetSquads)
        {
            if (triggerData is OnHitSkillTriggerData) 
            {
                // Only OnHit triggers relocate the origin, and AttackResult.To must be non-empty
                // for them. Other triggers leave the result unchanged.
                var hitData = (OnHitSkillTriggerData)triggerData;
                result.From = hitData.AttackResult.To[0];
            }
            return result;
        }
    }
}
