/*
 * Runs unit and weather skills at combat events as Unity coroutines. Each public trigger first
 * picks the units that own at least one skill of that trigger which CanTrigger accepts. It then
 * waits for those units' squads to stop animating and walks their skills in order. Each skill
 * passes a chance roll, is applied, and its returned task is shown through the attack resolver
 * before the next skill starts. No new skill starts once the combat manager reports the combat
 * completed.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Switches;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Skills;
using Calnorex.Game.Models.Units.Definitions;

public class CombatSkillsManager : Actor
{
    private CombatManager combatManager;

    public CombatSkillsManager()
    {
    }

    public override bool RequiresContext { get { return false; } }

    private CombatAttackResolver AttackResolver { get { return combatManager.AttackResolver; } }

    /// <summary>
    /// Every trigger and AttackResolver read combatManager, so no trigger can run before Init has
    /// looked it up from the context.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
    }

    /// <summary>
    /// Trigger skill for units that can trigger combat events.
    /// </summary>
    /// <param name="units">Units</param>
    /// <param name="trigger">Skill trigger</param>
    /// <returns>Coroutine</returns>
    public IEnumerator TriggerSimpleSkill(List<Unit> units, SkillTrigger trigger)
    {
        // No triggerer or attack result exists for these events, so CanTrigger gets null for both
        // here and again during execution.
        List<Unit> unitsToTrigger = GetUnitsToTrigger(trigger, units.ToArray(), null, null);

        // When no unit qualifies, the coroutine ends at once without waiting for animations.
        if (unitsToTrigger.Count > 0)
        {
            yield return StartCoroutine(WaitForUnitsToStopAnimating(unitsToTrigger));
            yield return StartCoroutine(TestExecuteSkills(unitsToTrigger, trigger, null, null, null));
        }
    }

    public IEnumerator TriggerOnCombatStart(List<Unit> units)
    {
        yield return StartCoroutine(TriggerSimpleSkill(units, SkillTrigger.OnCombatStart));
    }

    public IEnumerator TriggerOnWaveStart(List<Unit> units)
    {
        yield return StartCoroutine(TriggerSimpleSkill(units, SkillTrigger.OnWaveStart));
    }

    public IEnumerator TriggerOnRoundStart(List<Unit> units)
    {
        yield return StartCoroutine(TriggerSimpleSkill(units, SkillTrigger.OnRoundStart));
    }

    public IEnumerator TriggerOnRoundEnd(List<Unit> units)
    {
        yield return StartCoroutine(TriggerSimpleSkill(units, SkillTrigger.OnRoundEnd));
    }

    /// <summary>
    /// Trigger the OnGetDamaged event and step into the skill resolution.
    /// </summary>
    /// <param name="hits">Hits</param>
    public IEnumerator TriggerOnGetDamaged(Dictionary<Unit, HitResult> hits)
    {
        // Every damaged unit is a candidate; its own damage is read back from hits when its skills
        // run.
        List<Unit> damagedUnits = new List<Unit>(hits.Keys);

        List<Unit> damagedUnitsToTrigger = GetUnitsToTrigger(SkillTrigger.OnGetDamaged, damagedUnits.ToArray(), null, null);

        if (damagedUnitsToTrigger.Count > 0)
        {
            yield return StartCoroutine(WaitForUnitsToStopAnimating(damagedUnitsToTrigger));

            foreach (var unit in damagedUnitsToTrigger)
            {
                // All of the unit's skills are passed on, but TestExecuteSkill filters them again,
                // so only OnGetDamaged skills that pass CanTrigger and the chance roll are
                // applied.
                yield return StartCoroutine(TestExecuteSkills(unit.Skills, SkillTrigger.OnGetDamaged, null, null, new OnGetDamagedSkillTriggerData(hits[unit].Damage)));
            }
        }
    }

    /// <summary>
    /// Trigger the OnGetHit event and step into the skill resolution.
    /// </summary>
    /// <param name="attackResult">Attack result</param>
    /// <returns>Coroutine</returns>
    public IEnumerator TriggerOnGetHit(AttackResult attackResult)
    {
        // The targets are the candidates and the attacker is the triggerer that CanTrigger checks
        // against.
        List<Unit> hitUnits = GetUnitsToTrigger(SkillTrigger.OnGetHit, attackResult.To, attackResult.From, attackResult);
      
        if (hitUnits.Count > 0)
        {
            yield return StartCoroutine(WaitForUnitsToStopAnimating(hitUnits));

            foreach (var unit in hitUnits)
            {
                // Each hit unit receives its own entry from attackResult.Hit together with the
                // attacker.
                yield return StartCoroutine(TestExecuteSkills(unit.Skills, SkillTrigger.OnGetHit, attackResult.From, attackResult, new OnGetHitSkillTriggerData(attackResult.From, attackResult.Hit[unit])));
            }
        }
    }

    public IEnumerator TriggerOnKill(AttackResult attackResult)
    {
        // Only the attacker can react to a kill, with no triggerer passed.
        List<Unit> killerUnits = GetUnitsToTrigger(SkillTrigger.OnKill, new Unit[] { attackResult.From }, null, attackResult);

        if (killerUnits.Count > 0)
        {
            yield return StartCoroutine(WaitForUnitsToStopAnimating(killerUnits));
            yield return StartCoroutine(TestExecuteSkills(killerUnits, SkillTrigger.OnKill, null, null, null));
        }
    }

    /// <summary>
    /// Trigger the OnHit event and step into the skill resolution.
    /// </summary>
    /// <param name="attackResult">Attack result</param>
    /// <returns>Coroutine</returns>
    public IEnumerator TriggerOnHit(AttackResult attackResult)
    {
        // The first target acts as the triggerer for the attacker's OnHit skills.
        List<Unit> attackers = GetUnitsToTrigger(SkillTrigger.OnHit, new Unit[] { attackResult.From }, attackResult.To[0], attackResult);

        if (attackers.Count > 0)
        {
            // Living targets join this list only so the wait below also covers their animations;
            // their skills are not run here.
            attackers.AddRange(CombatUtils.GetLivingUnits(attackResult.To));

            yield return StartCoroutine(WaitForUnitsToStopAnimating(attackers));
            // Only the attacker's skill list is executed, aimed at the first target.
            yield return StartCoroutine(TestExecuteSkills(attackResult.From.Skills, SkillTrigger.OnHit, attackResult.To[0], attackResult, new OnHitSkillTriggerData(attackResult)));
        }
    }

    public IEnumerator TriggerOnUnitKilled(AttackResult attackResult)
    {
        // Every living unit in the combat is a candidate, with the killer as the triggerer.
        List<Unit> revengeUnits = GetUnitsToTrigger(SkillTrigger.OnUnitKilled, CombatUtils.GetLivingUnits(combatManager.Units).ToArray(), attackResult.From, attackResult);

        if (revengeUnits.Count > 0)
        {
            yield return StartCoroutine(WaitForUnitsToStopAnimating(revengeUnits));
            yield return StartCoroutine(TestExecuteSkills(revengeUnits, SkillTrigger.OnUnitKilled, attackResult.From, attackResult, new OnUnitKilledSkillTriggerData(attackResult)));
        }
    }

    /// <summary>
    /// Trigger the weather skills.
    /// </summary>
    /// <param name="trigger">Skill trigger</param>
    /// <returns>Coroutine</returns>
    public IEnumerator TriggerWeatherSkills(SkillTrigger trigger)
    {
        // Weather belongs to no squad, so the wait covers every living unit before weather skills
        // run.
        yield return StartCoroutine(WaitForUnitsToStopAnimating(CombatUtils.GetLivingUnits(combatManager.Units)));
        yield return StartCoroutine(TestExecuteSkills(combatManager.Weather.Skills, trigger, null, null, null));
    }

    private List<Unit> GetUnitsToTrigger(SkillTrigger trigger, Unit[] units, Unit triggerer, AttackResult attackResult)
    {
        List<Unit> unitsToTrigger = new List<Unit>();

        foreach (var unit in units)
        {
            // Null units and units that cannot use skills are skipped; the break below adds each
            // unit at most once even when several of its skills match.
            if (unit != null &&  unit.CanUseSkills)
            {
                foreach (var skill in unit.Skills)
                {
                    if (skill.Definition.Trigger == trigger && skill.CanTrigger(triggerer, attackResult))
                    {
                        unitsToTrigger.Add(unit);
                        break;
                    }
                }
            }
        }

        return unitsToTrigger;
    }

    /// <summary>
    /// Test skill execution.
    /// </summary>
    /// <param name="units">Units</param>
    /// <param name="trigger">Trigger</param>
    /// <param name="triggerer">Triggerer</param>
    /// <param name="attackResult">Attack result</param>
    /// <param name="triggerData">Trigger data</param>
    /// <returns>Coroutine</returns>
    private IEnumerator TestExecuteSkills(List<Unit> units, SkillTrigger trigger, Unit triggerer, AttackResult attackResult, SkillTriggerData triggerData)
    {
        foreach (var unit in units)
        {
            // Completion is checked before each unit, so a skill that ends the combat stops the
            // remaining units.
            if (unit != null && unit.CanUseSkills && !combatManager.IsCombatCompleted())
            {
                yield return StartCoroutine(TestExecuteSkills(unit.Skills, trigger, triggerer, attackResult, triggerData));
            }
        }
    }

    private IEnumerator TestExecuteSkills(List<Skill> skills, SkillTrigger trigger, Unit triggerer, AttackResult attackResult, SkillTriggerData triggerData)
    {
        foreach (var skill in skills)
        {
            // A skill with no unit, such as a weather skill, is still allowed; otherwise its unit
            // must still be able to use skills.
            if ((skill.Unit == null || skill.Unit.CanUseSkills) && !combatManager.IsCombatCompleted())
            {
                yield return StartCoroutine(TestExecuteSkill(skill, trigger, triggerer, attackResult, triggerData));
            }
        }
    }

    private IEnumerator TestExecuteSkill(Skill skill, SkillTrigger trigger, Unit triggerer, AttackResult attackResult, SkillTriggerData triggerData)
    {
        // The trigger and CanTrigger are checked again here because callers pass whole skill
        // lists, not only matching skills.
        if (skill.Definition.Trigger == trigger && skill.CanTrigger(triggerer, attackResult) && TestSkillChance(skill))
        {
            TaskStatus skillTask = skill.Apply(triggerData);

            if (skillTask != null)
            {
                // Yields until the resolver has shown the skill's attack result; a null task means
                // there is nothing to wait for.
                yield return StartCoroutine(AttackResolver.TestViewAttackEnd(skill.SkillAttackResult, skillTask));
            }
        }
    }

    private bool TestSkillChance(Skill skill)
    {
        // With the cheats switch on, every matching skill fires regardless of its chance.
        if (Context.Instance.GetObject<SwitchService>("switchService").IsEnabled("combat.cheatsEnabled"))
        {
            return true;
        }

        // A chance of 100 or more always fires; otherwise a roll from Between(0, 100) must not
        // exceed it, so with chance 30 a roll of 30 fires and 31 does not.
        return skill.Definition.Chance < 100f ? combatManager.CombatRandomService.Between(0, 100) <= skill.Definition.Chance : true;
    }

    private IEnumerator WaitForUnitsToStopAnimating(IEnumerable<Unit> units)
    {
        List<Unit> unitsAnimating = new List<Unit>(units);

        // Only the first unit is checked each frame and at most one is removed per frame, so
        // waiting on three idle units still takes three frames; dead units count as done.
        while (unitsAnimating.Count > 0)
        {
            if (unitsAnimating[0].Dead || !unitsAnimating[0].squad.Animating())
            {
                unitsAnimating.RemoveAt(0);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Yields one frame at a time while the unit is alive and its squad is still animating.
    /// </summary>
    private IEnumerator WaitForUnitToStopAnimating(Unit unit)
    {
        while (!unit.Dead && unit.squad.Animating())
        {
            yield return null;
        }
    }
}
