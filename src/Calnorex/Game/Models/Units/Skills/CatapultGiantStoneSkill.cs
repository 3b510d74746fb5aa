/*
 * An attack skill that fires only in response to a hit from the attack named "giantstoneattack".
 */
using UnityEngine;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Units.Skills
{
    public class CatapultGiantStoneSkill : AttackSkill
    {
        public CatapultGiantStoneSkill() { }

        protected override TaskStatus OnApply(SkillTriggerData triggerData)
        {
            if (triggerData is OnHitSkillTriggerData)
            {
                OnHitSkillTriggerData hitTriggerData = (OnHitSkillTriggerData)triggerData;
                // The name is compared in lower case. Use and cooldown are consumed in Skill.Apply
                // even when this check fails.
                if (hitTriggerData.AttackResult.SelectedAttack.Definition.Name.ToLower() == "giantstoneattack")
                {
                    return base.OnApply(triggerData);
                }
            }

            return null;
        }
    }
}
