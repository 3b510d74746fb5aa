/*
 * An attack that fires only when the triggering hit on the triggerer was critical. It targets the
 * still-living victims of that hit, and it attacks only for hit triggers.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class KunoichiSurpriseAttackSkill : AttackSkill
    {
        public KunoichiSurpriseAttackSkill()
        {
        }

        public override bool CanTrigger(Unit triggerer, AttackResult result)
        {
            // The dictionary lookup runs before the death check, so the triggerer must be a key in
            // result.Hit.
            HitResult hitResult = result.Hit[triggerer];
            return !triggerer.Dead && hitResult.Critical && base.CanTrigger(triggerer, result);
        }

        protected override List<CombatSquad> GetTargetSquads(SkillTriggerData triggerData, Attack attack) 
        {
            // Non-hit triggers yield an empty list, and PerformViewAttack then shows nothing.
            List<CombatSquad> squads = new List<CombatSquad>();
            OnHitSkillTriggerData hitTriggerData = triggerData as OnHitSkillTriggerData;
            if (hitTriggerData != null) {
                foreach(Unit unit in hitTriggerData.AttackResult.To) {
                    if (!unit.Dead) {
                        squads.Add(unit.squad);
                    }
                }
            }
            return squads;
        }


        protected override AttackResult Attack(SkillTriggerData triggerData, List<CombatSquad> targetSquads, Attack attack)
        {
            OnHitSkillTriggerData hitTriggerData = triggerData as OnHitSkillTriggerData;
            if (hitTriggerData != null) {
                return base.Attack(triggerData, targetSquads, attack);
            }
            // Without hit data, no attack is made, and OnApply stores a null result.
            return null;
        }
    }
}
