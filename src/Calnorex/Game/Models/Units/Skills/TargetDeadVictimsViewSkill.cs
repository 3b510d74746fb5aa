/*
 * An attack skill that, when triggered by a unit kill, plays its view against the squads of the
 * units that died from the triggering attack.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class TargetDeadVictimsViewSkill : AttackSkill
    {
        public TargetDeadVictimsViewSkill()
        {
        }

        protected override TaskStatus PerformViewAttack(AttackResult result, List<CombatSquad> targetSquads, SkillTriggerData triggerData)
        {
            if (triggerData is OnUnitKilledSkillTriggerData)
            {
                var triggerHit = (OnUnitKilledSkillTriggerData)triggerData;
                // Only the view targets change here. OnApply already ran the model attack against
                // the squads chosen by GetTargetSquads.
                targetSquads = new List<CombatSquad>(CombatUtils.GetUnitsSquads(CombatUtils.GetDeadUnits(triggerHit.AttackResult.To)));
            }

            return base.PerformViewAttack(result, targetSquads, triggerData);
        }
    }
}
