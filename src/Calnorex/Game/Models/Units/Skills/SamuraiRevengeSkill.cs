/*
 * A counter-attack whose hits, when provoked by a get-hit trigger, are replaced with successful
 * hits of double the damage received.
 */
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class SamuraiRevengeSkill : CounterAttackSkill
    {
        public SamuraiRevengeSkill()
        {
        }

        protected override AttackResult Attack(SkillTriggerData triggerData, List<CombatSquad> targetSquads, Attack attack)
        {
            var result = base.Attack(triggerData, targetSquads, attack);

            var triggerHit = triggerData as OnGetHitSkillTriggerData;
            if (triggerHit != null)
            {
                // Each unit the counter reached gets a new succeeded HitResult worth twice the
                // incoming damage. For example, being hit for 40 makes every counter hit 80. Other
                // HitResult fields are left at their defaults, and non get-hit triggers keep the
                // original result.
                var newHitResponse = new Dictionary<Unit, HitResult>();
                foreach (var unit in result.Hit.Keys)
                {
                    var newHit = new HitResult 
                    {
                        Succeded = true,
                        Damage = triggerHit.Hit.Damage * 2
                    };
                    newHitResponse.Add(unit, newHit);
                }

                result.Hit = newHitResponse;
            }

            return result;
        }
    }
}
