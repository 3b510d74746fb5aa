/*
 * A counter-attack that reacts to being attacked. Definition parameters decide whether ranged
 * attacks and other counters can provoke it. Non-buff counters aim at the squads that the trigger
 * data supplies, for example the attacker.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class CounterAttackSkill : AttackSkill
    {
        public CounterAttackSkill()
        {
        }

        public override bool CanTrigger(Unit triggerer, AttackResult result)
        {
            if (triggerer == null)
            {
                // A missing triggerer never provokes a counter.
                return false;
            }

            var includeRanged = false;
            if (Definition.HasParameter("includeRanged"))
            {
                // bool.Parse throws for any value other than a true or false string.
                includeRanged = bool.Parse(Definition.GetParameter("includeRanged"));
            }
            // The selected attack's own type decides when it is set. AttackType.None falls back to
            // whether the triggerer's squad is a melee attacker.
            var attackIsMelee = result.SelectedAttack.Definition.AttackType != AttackType.None ?
                result.SelectedAttack.Definition.AttackType == AttackType.Melee :
                triggerer.squad.IsMeleeAttacker;
            var includeCounters = false;
            if (Definition.HasParameter("includeCounters")) 
            {
                includeCounters = bool.Parse(Definition.GetParameter("includeCounters"));
            }
            // Unless includeCounters is set, a result produced by another counter skill cannot be
            // countered, so counters do not answer each other.
            var evadeIsCounter = result.FromSkill != null && result.FromSkill is CounterAttackSkill;

            return base.CanTrigger(triggerer, result) && (includeCounters || !evadeIsCounter) &&
                (includeRanged || (attackIsMelee && !triggerer.squad.InCombatPosition));
        }

        protected override List<CombatSquad> GetTargetSquads(SkillTriggerData triggerData,  Attack attack)
        {
            // Offensive counters use the trigger's targets. A buff main attack targets through
            // AttackSkill's team or squad rules instead.
            if (!Definition.MainAttack.IsBuff)
            {
                return triggerData.GetTargetSquads(attack);
            }
            else return base.GetTargetSquads(triggerData, attack);
        }
    }
}
