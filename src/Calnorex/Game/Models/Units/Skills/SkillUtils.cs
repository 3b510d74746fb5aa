/*
 * Runs unit skills in response to combat events through coroutines. GetUnitsToTrigger picks which
 * units have an eligible skill for a trigger. Each Trigger method walks the given units' skills
 * and applies those that match its trigger, pass CanTrigger and win the chance roll, collecting
 * the task statuses they return. All collected tasks are awaited together with
 * WaitForSkillsComplete before any follow-up runs. Only then is each recorded skill attack result
 * handed, one at a time, to the combat manager's attack resolver for its own skill trigger checks.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class SkillUtils
    {
        /// <summary>
        /// Both services are looked up from the injection context on every access rather than
        /// cached, so each use sees whatever object is currently registered under that key.
        /// </summary>
        private static CoroutineRunner CoroutineRunner { get { return Context.Instance.GetObject<CoroutineRunner>("coroutineRunner"); } }
        private static CombatManager CombatManager { get { return Context.Instance.GetObject<CombatManager>("combatManager"); } }

        /// <summary>
        /// Returns each non-null unit able to use skills that owns at least one skill with this
        /// trigger that passes CanTrigger; the break stops at the first such skill, so a unit
        /// appears once. No chance roll is made here, so a listed unit may still trigger nothing
        /// later.
        /// </summary>
        public static List<Unit> GetUnitsToTrigger(SkillTrigger trigger, Unit[] units, Unit triggerer, AttackResult attack)
        {
            var unitsToTrigger = new List<Unit>();
            foreach (Unit unit in units)
            {
				if (unit == null || !unit.CanUseSkills)
                    continue;
                foreach (Skill skill in unit.Skills)
                {
                    if(skill.Definition.Trigger == trigger && skill.CanTrigger(triggerer, attack))
                    {
                        unitsToTrigger.Add(unit);
                        break;
                    }
                }
            }
            return unitsToTrigger;
        }

        /// <summary>
        /// Every unit in counterAttackers must be a key of result.Hit, whose entry for that unit is
        /// passed to the skill. The attacker, result.From, is what CanTrigger and the trigger data
        /// receive.
        /// </summary>
        public static IEnumerator TriggerOnGetHitSkills(AttackResult result, List<Unit> counterAttackers)
        {
            var skillTasks = new List<TaskStatus>();
            var skillAttackResults = new List<AttackResult>();
            foreach (var unit in counterAttackers)
            {
                foreach (Skill skill in unit.Skills)
                {
                    if (skill.Definition.Trigger == SkillTrigger.OnGetHit && skill.CanTrigger(result.From, result) && TestSkillChance(skill))
                    {
                        // The skill's attack result is read right after Apply, before its tasks
                        // finish, and is recorded only when Apply returned at least one task.
                        var tasks = skill.Apply(new OnGetHitSkillTriggerData(result.From, result.Hit[unit]));
                        if (tasks != null && tasks.Count > 0)
                        {
                            skillTasks.AddRange(tasks);
                            if (skill.SkillAttackResult != null)
                            {
                                skillAttackResults.Add(skill.SkillAttackResult);
                            }
                        }
                    }
                }
            }

            // Waiting on all tasks first means every skill's effects are complete before any
            // resulting attack is checked for further triggers.
            yield return CoroutineRunner.StartCoroutine(WaitForSkillsComplete(skillTasks));

            foreach (AttackResult skillAttackResult in skillAttackResults)
            {
                // Results are checked one after another, and each coroutine finishes before the
                // next starts.
                yield return CoroutineRunner.StartCoroutine(CombatManager.AttackResolver.CheckAttackSkillTriggers(skillAttackResult));
            }
        }
        
        /// <summary>
        /// The damage passed to each skill comes from hits[unit], so every unit in
        /// damagedUnitsToTrigger needs an entry there. CanTrigger gets null for both the triggerer
        /// and the attack here.
        /// </summary>
        public static IEnumerator TriggerOnGetDamagedSkills(Dictionary<Unit, HitResult> hits, List<Unit> damagedUnitsToTrigger)
        {
            var skillTasks = new List<TaskStatus>();
            var skillAttackResults = new List<AttackResult>();
            foreach (var unit in damagedUnitsToTrigger)
            {
                foreach (Skill skill in unit.Skills)
                {
                    if (skill.Definition.Trigger == SkillTrigger.OnGetDamaged && skill.CanTrigger(null, null) && TestSkillChance(skill))
                    {
	                    List<TaskStatus> tasks = skill.Apply(new OnGetDamagedSkillTriggerData(hits[unit].Damage));
                        if (tasks != null && tasks.Count > 0)
                        {
                            skillTasks.AddRange(tasks);
                            if (skill.SkillAttackResult != null)
                            {
                                skillAttackResults.Add(skill.SkillAttackResult);
                            }
                        }
                    }
                }
            }

            yield return CoroutineRunner.StartCoroutine(WaitForSkillsComplete(skillTasks));

            foreach (AttackResult skillAttackResult in skillAttackResults)
            {
                yield return CoroutineRunner.StartCoroutine(CombatManager.AttackResolver.CheckAttackSkillTriggers(skillAttackResult));
            }
        }
        
        /// <summary>
        /// Follows the same collect, wait and follow-up flow as the hit handlers, but skills are
        /// applied with no trigger data and CanTrigger receives nulls.
        /// </summary>
        public static IEnumerator TriggerOnKillSkills(List<Unit> killers)
        {
            var skillTasks = new List<TaskStatus>();
            var skillAttackResults = new List<AttackResult>();
            foreach (var unit in killers)
            {
                foreach (Skill skill in unit.Skills)
                {
                    if (skill.Definition.Trigger == SkillTrigger.OnKill && skill.CanTrigger(null, null) && TestSkillChance(skill))
                    {
                        List<TaskStatus> tasks = skill.Apply();
                        if (tasks != null && tasks.Count > 0)
                        {
                            skillTasks.AddRange(tasks);
                            if (skill.SkillAttackResult != null)
                            {
                                skillAttackResults.Add(skill.SkillAttackResult);
                            }
                        }
                    }
                }
            }

            yield return CoroutineRunner.StartCoroutine(WaitForSkillsComplete(skillTasks));

            foreach (AttackResult skillAttackResult in skillAttackResults)
            {
                yield return CoroutineRunner.StartCoroutine(CombatManager.AttackResolver.CheckAttackSkillTriggers(skillAttackResult));
            }
        }

        /// <summary>
        /// Applies the OnWaveStart skills of the given units with no trigger data; the caller
        /// decides which units are passed in.
        /// </summary>
        public static IEnumerator TriggerOnWaveStartSkills(List<Unit> unitsToTrigger)
        {
            var skillTasks = new List<TaskStatus>();
            var skillAttackResults = new List<AttackResult>();
            foreach (var unit in unitsToTrigger)
            {
                foreach (Skill skill in unit.Skills)
                {
                    if (skill.Definition.Trigger == SkillTrigger.OnWaveStart && skill.CanTrigger(null, null) && TestSkillChance(skill))
                    {
                        List<TaskStatus> tasks = skill.Apply();
                        if (tasks != null && tasks.Count > 0)
                        {
                            skillTasks.AddRange(tasks);
                            if (skill.SkillAttackResult != null)
                            {
                                skillAttackResults.Add(skill.SkillAttackResult);
                            }
                        }
                    }
                }
            }

            yield return CoroutineRunner.StartCoroutine(WaitForSkillsComplete(skillTasks));

            foreach (AttackResult skillAttackResult in skillAttackResults)
            {
                yield return CoroutineRunner.StartCoroutine(CombatManager.AttackResolver.CheckAttackSkillTriggers(skillAttackResult));
            }
        }
        
        /// <summary>
        /// Round-start counterpart of the wave-start handler, matching only OnRoundStart skills.
        /// </summary>
        public static IEnumerator TriggerOnRoundStartSkills(List<Unit> unitsToTrigger)
        {
            var skillTasks = new List<TaskStatus>();
            var skillAttackResults = new List<AttackResult>();
            foreach (var unit in unitsToTrigger)
            {
                foreach (Skill skill in unit.Skills)
                {
                    if (skill.Definition.Trigger == SkillTrigger.OnRoundStart && skill.CanTrigger(null, null) && TestSkillChance(skill))
                    {
                        List<TaskStatus> tasks = skill.Apply();
                        if (tasks != null && tasks.Count > 0)
                        {
                            skillTasks.AddRange(tasks);
                            if (skill.SkillAttackResult != null)
                            {
                                skillAttackResults.Add(skill.SkillAttackResult);
                            }
                        }
                    }
                }
            }

            yield return CoroutineRunner.StartCoroutine(WaitForSkillsComplete(skillTasks));

            foreach (AttackResult skillAttackResult in skillAttackResults)
            {
                yield return CoroutineRunner.StartCoroutine(CombatManager.AttackResolver.CheckAttackSkillTriggers(skillAttackResult));
            }
        }
        
        /// <summary>
        /// Round-end counterpart, matching only OnRoundEnd skills; tasks and follow-up attacks are
        /// handled as in the other handlers.
        /// </summary>
        public static IEnumerator TriggerOnRoundEndSkills(List<Unit> unitsToTrigger)
        {
            var skillTasks = new List<TaskStatus>();
            var skillAttackResults = new List<AttackResult>();
            foreach (var unit in unitsToTrigger)
            {
                foreach (Skill skill in unit.Skills)
                {
                    if (skill.Definition.Trigger == SkillTrigger.OnRoundEnd && skill.CanTrigger(null, null) && TestSkillChance(skill))
                    {
                        List<TaskStatus> tasks = skill.Apply();
                        if (tasks != null && tasks.Count > 0)
                        {
                            skillTasks.AddRange(tasks);
                            if (skill.SkillAttackResult != null)
                            {
                                skillAttackResults.Add(skill.SkillAttackResult);
                            }
                        }
                    }
                }
            }

            yield return CoroutineRunner.StartCoroutine(WaitForSkillsComplete(skillTasks));

            foreach (AttackResult skillAttackResult in skillAttackResults)
            {
                yield return CoroutineRunner.StartCoroutine(CombatManager.AttackResolver.CheckAttackSkillTriggers(skillAttackResult));
            }
        }

        /// <summary>
        /// Only the attacker's own skills are considered. CanTrigger is given the first entry of
        /// attackResult.To as the target, so To must hold at least one unit.
        /// </summary>
        public static IEnumerator TriggerOnHitSkills(AttackResult attackResult)
        {
            var skillTasks = new List<TaskStatus>();
            var skillAttackResults = new List<AttackResult>();
            foreach (Skill skill in attackResult.From.Skills)
            {
                if (skill.Definition.Trigger == SkillTrigger.OnHit && skill.CanTrigger(attackResult.To[0], attackResult) && TestSkillChance(skill))
                {
                    var tasks = skill.Apply(new OnHitSkillTriggerData(attackResult));
                    if (tasks != null && tasks.Count > 0)
                    {
                        skillTasks.AddRange(tasks);
                        if (skill.SkillAttackResult != null)
                        {
                            skillAttackResults.Add(skill.SkillAttackResult);
                        }
                    }
                }
            }
            yield return CoroutineRunner.StartCoroutine(WaitForSkillsComplete(skillTasks));

            foreach (AttackResult skillAttackResult in skillAttackResults)
            {
                yield return CoroutineRunner.StartCoroutine(CombatManager.AttackResolver.CheckAttackSkillTriggers(skillAttackResult));
            }
        }

        /// <summary>
        /// With the combat.cheatsEnabled switch on, every skill fires. Otherwise a chance of 100 or
        /// more always passes, and below that a roll from Between(0, 100) passes when it is not
        /// above the chance: with Chance 30, a roll of 30 passes and a roll of 31 fails.
        /// </summary>
        public static bool TestSkillChance(Skill skill)
        {
            if(Context.Instance.GetObject<SwitchService>("switchService").IsEnabled("combat.cheatsEnabled"))
                return true;
            return skill.Definition.Chance >= 100 || !(Context.Instance.GetObject<CombatManager>("combatManager").CombatRandomService.Between(0, 100) > skill.Definition.Chance);
        }

        /// <summary>
        /// Polls once per frame until the list is empty, removing completed statuses; the backward
        /// loop keeps indexes valid while items are removed. The caller's list is emptied in place,
        /// and an empty list finishes without yielding.
        /// </summary>
        public static IEnumerator WaitForSkillsComplete(List<TaskStatus> skillTasks)
        {
            while (skillTasks.Count > 0)
            {
                for (int i = skillTasks.Count - 1; i >= 0; i--)
                {
                    TaskStatus skillStatus = skillTasks[i];
                    if (skillStatus.Completed)
                    {
                        skillTasks.Remove(skillStatus);
                    }
                }
                yield return null;
            }
        }
    }
}
