/*
 * The base for skills that perform an attack. OnApply picks an attack, resolves the target squads,
 * runs the attack and then plays it in the view. Each of these steps is a virtual hook that
 * subclasses override to change targeting, results or presentation.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class AttackSkill : Skill
    {
        public AttackSkill()
        {
        }

        protected override TaskStatus OnApply(SkillTriggerData triggerData)
        {
            var selectedAttack = SelectAttack();
            // When no attack passes selection, the previous result is cleared and null is
            // returned, so nothing is shown.
            if (selectedAttack == null)
            {
                SkillAttackResult = null;
                return null;
            }

            var targetSquads = GetTargetSquads(triggerData, selectedAttack);

            var result = Attack(triggerData, targetSquads, selectedAttack);
            // The view plays after the model attack has been computed. SkillAttackResult is set
            // only after both steps, so it holds the model result, not the view-adjusted one.
            var taskStatus = PerformViewAttack(result, targetSquads, triggerData);

            SkillAttackResult = result;

            return taskStatus;
        }

        protected virtual TaskStatus PerformViewAttack(AttackResult result, List<CombatSquad> targetSquads, SkillTriggerData triggerData)
        {
            // A null result or an empty target list skips the view and returns null.
            if (result != null && targetSquads != null && targetSquads.Count > 0)
            {
                result = UpdateAttackViewResult(result, triggerData, targetSquads);
                return Unit.combatManager.AttackResolver.PerformViewAttack(result, targetSquads);
            }

            return null;
        }

        protected virtual List<CombatSquad> GetTargetSquads(SkillTriggerData triggerData, Attack attack)
        {
            // Both-sided attacks target by team; with no owning unit the team is None.
            if (attack.Definition.TargetType == TargetType.Both)
            {
                return attack.GetTargetSquads(Unit != null ? Unit.squad.Team : UnitTeam.None);
            }
            else
            {
                // One-sided attacks pick targets relative to the owning squad, so this path
                // requires a non-null Unit.
                return attack.GetTargetSquads(Unit.squad);
            }
        }

        protected virtual AttackResult Attack(SkillTriggerData triggerData, List<CombatSquad> targetSquads, Attack attack)
        {
            // Passes this skill as the attack's source, which lets CounterAttackSkill recognise
            // results produced by counters.
            return attack.PerformAttack(Unit, targetSquads, this, null);
        }

        protected virtual AttackResult UpdateAttackViewResult(AttackResult result, SkillTriggerData triggerData, List<CombatSquad> targetSquads)
        {
            return result;
        }
    }
}
