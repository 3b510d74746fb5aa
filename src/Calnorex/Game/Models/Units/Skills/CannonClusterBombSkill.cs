/*
 * An attack skill that fires only in response to a hit from the attack named "clusterbombattack".
 */
using UnityEngine;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Units.Skills
{
    public class CannonClusterBombSkill : AttackSkill
    {
        public CannonClusterBombSkill() { }

        protected override TaskStatus OnApply(SkillTriggerData triggerData)
        {
            if (triggerData is OnHitSkillTriggerData)
            {
                OnHitSkillTriggerData hitTriggerData = (OnHitSkillTriggerData)triggerData;
                // The comparison lower-cases the name, so any casing matches. Skill.Apply has
                // already spent a use and started the cooldown before this runs, so a non-matching
                // hit still costs both.
                if (hitTriggerData.AttackResult.SelectedAttack.Definition.Name.ToLower() == "clusterbombattack")
                {
                    return base.OnApply(triggerData);
                }
            }

            return null;
        }
    }
}
