/*
 * A triggered attack that does not fire once its triggerer is dead. After a hit, it strikes again
 * at the units the triggering attack reached that are still alive.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class DoubleAttackSkill : TriggerAttackSkill
    {
        public DoubleAttackSkill()
        {
        }

        public override bool CanTrigger(Unit triggerer, AttackResult result)
        {
            return !triggerer.Dead && base.CanTrigger(triggerer, result);
        }

        protected override List<CombatSquad> GetTargetSquads(SkillTriggerData triggerData, Attack attack)
        {
            OnHitSkillTriggerData hitTriggerData = triggerData as OnHitSkillTriggerData;
            if (hitTriggerData != null)
            {
                var squads = new List<CombatSquad>();
                // Dead victims are skipped. A squad is added once for each living unit of it in
                // To, so it can appear more than once.
                foreach (var unit in hitTriggerData.AttackResult.To)
                {
                    if (!unit.Dead)
                    {
                        squads.Add(unit.squad);
                    }
                }

                return squads;
            }

            // Triggers other than a hit fall back to normal targeting.
            return base.GetTargetSquads(triggerData, attack);
        }

    }
}
