/*
 * Drives one squad's attack as a Unity coroutine sequence. It reads the squad's selected attack
 * and asks the attacking side's AI for targets. It waits for those targets to settle and
 * optionally runs a quick-time event for user heroes. It then walks melee attackers in, produces
 * the result and plays its animation under a timeout. Kill rewards, skill triggers, the walk back
 * and status effects follow. Services are fetched once in Init and shared by every later step, and
 * AttackHit applies one target's hit for both normal play and the timeout path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Combat;
using Calnorex.Game.Combat.QTE;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Statuses;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Tutorial.Combat;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Services.Switches;

public class CombatAttackResolver : Actor
{
    /// <summary>
    /// Seconds TestViewAttackEnd waits on the view animation task before forcing it to end,
    /// measured by summing Time.deltaTime once per frame.
    /// </summary>
    private const float VIEW_ATTACK_TIMEOUT = 10f;

    private CombatManager combatManager;
    private CombatFacade combatFacade;
    private TaskConfiguredManager taskConfiguredManager;
    private TaskManager taskManager;
    private TutorialCombatReporter tutorialCombatReporter;
    private CombatViewSettings combatViewSettings;
    private TutorialFacade tutorialFacade;
    private SwitchService switchService;

    public override bool RequiresContext { get { return false; } }

    /// <summary>
    /// Resolves every collaborator by name from the Context singleton and reads the view settings
    /// from the settings model; the other members dereference these fields without checks, so Init
    /// must have run first.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
        combatFacade = Context.Instance.GetObject<CombatFacade>("combatFacade");
        taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
        taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
        tutorialCombatReporter = Context.Instance.GetObject<TutorialCombatReporter>("tutorialCombatReporter");
        combatViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
        tutorialFacade = Context.Instance.GetObject<TutorialFacade>("tutorialFacade");
        switchService = Context.Instance.GetObject<SwitchService>("switchService");
    }

    /// <summary>
    /// A quick-time event needs all three conditions: the "combat.qte" switch is on, combat is not
    /// accelerated, and the tutorial's first battle has ended.
    /// </summary>
    private bool qteEnabled
    {
        get { return switchService.IsEnabled("combat.qte") && !combatManager.IsCombatAccelerated && tutorialFacade.FirstBattleEnded(); }
    }

    /// <summary>
    /// The selected attacker is cleared before anything else, and the target squad is cleared once
    /// targets are fetched; with no selected attack, or a null or empty target list, the coroutine
    /// ends after those clears with no other effect.
    /// </summary>
    public IEnumerator ResolveAttack(CombatSquad squad)
    {
        Attack attack = squad.SquadUnit.SelectedAttack;
        combatManager.ClearSelectedAttacker();

        if (attack != null)
        {
            // An explicit attack type on the definition wins; AttackType.None falls back to the
            // squad's own melee flag, so a None attack from a melee squad still walks to its
            // target.
            bool isMeleeAttack = attack.Definition.AttackType != AttackType.None ?
                attack.Definition.AttackType == AttackType.Melee :
                squad.IsMeleeAttacker;

            // Targets come from the AI of the attacker's own side, so opponent squads are aimed by
            // the opponent AI's rules.
            CombatPlayerAI attackerAI = !squad.IsUserTeam ? combatManager.Opponent.AI : combatManager.User.AI;
            List<CombatSquad> targetSquads = attackerAI.GetTargetSquads(attack, squad);
            combatManager.SquadsManager.ClearTargetSquad();

            if (targetSquads != null && targetSquads.Count > 0)
            {
                //Wait until every target squad is in combat position and not animating.
                List<CombatSquad> unattackableTargets = new List<CombatSquad>(targetSquads);
                // Only the head of the list is checked each frame, so at most one target is
                // cleared per frame and the loop yields at least once per target. The attacker
                // counts as ready when it appears in its own target list.
                while (unattackableTargets.Count > 0)
                {
                    CombatSquad unnatackableSquad = unattackableTargets[0];
                    if (unnatackableSquad == squad || (unnatackableSquad.InCombatPosition && !unnatackableSquad.Animating()))
                    {
                        unattackableTargets.Remove(unnatackableSquad);
                    }
                    yield return null;
                }

                // QTE
                QTEInfo qte = null;
                // Only user-team heroes get a QTE. A QTEInfo with an empty task name shows
                // nothing, yet the non-null qte is still passed to PerformAttack below.
                if (squad.IsUserTeam && squad.IsHero && qteEnabled)
                {
                    qte = new QTEInfo(squad, targetSquads);
                    if(string.IsNullOrEmpty(qte.Task) == false)
                    {
                        tutorialCombatReporter.CreateQte(qte.AttackType);
                        // The QTE task receives the camera controller, the attacker's view
                        // controller and the QTE info, and the attack waits frame by frame until
                        // it completes.
                        var qteStatus = taskConfiguredManager.Execute(qte.Task, new Tuple<CombatCameraController, ActorViewController, QTEInfo>(combatManager.CameraController, squad.UnitController.viewController, qte));


                        while (!qteStatus.Completed)
                        {
                            yield return null;
                        }
                    }
                }

                if (isMeleeAttack)
                {
                    // Melee attackers move to the attack position offered by the first target,
                    // even when several squads are targeted.
                    Vector3 targetPosition = targetSquads[0].GetAttackPosition(squad, attack);
                    yield return StartCoroutine(JumpSquad(squad, targetPosition));
                }

                // The result is produced here, before PerformViewAttack plays it; the later steps
                // only present and react to this result.
                AttackResult result = attack.PerformAttack(squad.SquadUnit, targetSquads, null, qte);
                tutorialCombatReporter.UnitAttackStarted(result);
                // Holds while the combat manager is paused, after the tutorial reporter has been
                // told the attack started.
                while (combatManager.Paused)
                {
                    yield return null;
                }

                if (result != null)
                {
                    // Facing changes apply only to attacks on opponents; ally and self attacks
                    // skip them here and after the animation.
                    if (result.SelectedAttack.Definition.TargetType == TargetType.Opponent)
                    {
                        if (attack.Definition.View.LookAtTarget)
                        {
                            squad.UnitController.LookAtUnit(targetSquads[0].UnitController);
                        }

                        if (isMeleeAttack)
                        {
                            foreach (CombatSquad targetSquad in targetSquads)
                            {
                                if (targetSquad.SquadUnit.Definition.ViewDefinition.LookAtAttacker)
                                {
                                    targetSquad.UnitController.LookAtUnit(squad.UnitController);
                                }
                            }
                        }
                    }

                    TaskStatus attackTask = PerformViewAttack(result, targetSquads);

                    // Blocks until the view finishes or times out, and also runs kill rewards and
                    // skill triggers before the attacker walks back.
                    yield return StartCoroutine(TestViewAttackEnd(result, attackTask));

                    if (result.SelectedAttack.Definition.TargetType == TargetType.Opponent)
                    {
                        if (isMeleeAttack)
                        {
                            foreach (CombatSquad targetSquad in targetSquads)
                            {
                                // Surviving melee targets that turned toward the attacker face
                                // their side's default direction again: right for the user team,
                                // left for the opponent.
                                if (!targetSquad.Dead && targetSquad.SquadUnit.Definition.ViewDefinition.LookAtAttacker)
                                {
                                    targetSquad.UnitController.LookAtDirection(targetSquad.IsUserTeam ? Vector3.right : Vector3.left, true);
                                }
                            }
                        }
                    }
                }

                // A squad that died during its own attack neither walks back nor has its statuses
                // applied.
                if (!squad.Dead)
                {
                    if (isMeleeAttack)
                    {
                        yield return StartCoroutine(JumpSquad(squad, squad.InitialPosition));
                    }

                    DoneJumpingBack(squad);

                    // Statuses are applied only while combat is still running; each status's apply
                    // task runs to completion one at a time, in list order, with a frame yielded
                    // between them.
                    if (!combatManager.IsCombatCompleted())
                    {
                        List<StatusResult> statusResults = squad.SquadUnit.ApplyStatuses();
                        while (statusResults.Count > 0)
                        {
                            StatusResult statusResult = statusResults[0];
                            yield return StartCoroutine(statusResult.Status.PreformApplyTask(statusResult));
                            statusResults.Remove(statusResult);
                            yield return null;
                        }
                    }
                }

                // Reported even when PerformAttack returned null.
                tutorialCombatReporter.UnitAttackEnded(result);
                while (combatManager.Paused)
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Starts the visual side of an attack and returns its task status. Targets with an entry in
    /// the Hit map are told their damage first. An attack with no source unit runs the definition's
    /// configured task through the task manager under the "Combat" name. That task is centred on
    /// the attacker-side central position when the first target is on the user team, otherwise the
    /// defender-side one. A sourced attack is played by the attacker's own controller.
    /// </summary>
    public TaskStatus PerformViewAttack(AttackResult result, List<CombatSquad> targetSquads)
    {
        foreach (CombatSquad squad in targetSquads)
        {
            if (result.Hit.ContainsKey(squad.SquadUnit))
            {
                squad.HitViewStarted(result.Hit[squad.SquadUnit].Damage);
            }
        }

        // The skill banner shows only for a sourced attack whose view is marked special, using the
        // name of the view definition that matches the attack's source code.
        if (result.From != null && result.SelectedAttack.Definition.View.HasSpecial)
        {
            var viewDefinition = combatManager.ViewSettings.GetViewDefinition(result.SelectedAttack.Definition.SourceCode);
            result.From.squad.ShowSkillUI (viewDefinition.Name, result.SelectedAttack.Definition.View.Special);
        }

        CombatUnitController[] receiverControllers = targetSquads.GetUnitControllers().ToArray();
        ActorViewController[] receiverViews = receiverControllers.GetUnitControllersViews().ToArray();

        if (result.From == null)
        {
            Vector3 center = targetSquads[0].IsUserTeam ? combatManager.SquadsManager.CentralAttackerPos : combatManager.SquadsManager.CentralDefenderPos;
            ITask tasks = taskConfiguredManager.Create(result.SelectedAttack.Definition.Task, new Tuple<AttackResult, CombatUnitController[], ActorViewController[], Transform, Vector3, Vector3> (
                                                           result,
                                                           receiverControllers,
                                                           receiverViews,
                                                           ItemsRootController.Instance.transform,
                                                           combatManager.SquadsManager.CombatCenter,
                                                           center));

            return taskManager.Execute(tasks, "Combat");
        }
        else
        {
            return result.From.squad.UnitController.Attack(result, receiverControllers, receiverViews);
        }
    }

    /// <summary>
    /// Waits for the view task; a null task counts as finished. Once VIEW_ATTACK_TIMEOUT seconds
    /// pass, it reports the timeout, cancels the task and nulls it, which ends the loop. Afterwards
    /// it idles a living attacker, runs kill rewards and, for a non-null result, skill triggers,
    /// then refreshes status icons.
    /// </summary>
    public IEnumerator TestViewAttackEnd(AttackResult result, TaskStatus attackTask)
    {
        float elapsedTime = 0.0f;
        while (attackTask != null && !attackTask.Completed)
        {
            yield return null;
            elapsedTime += Time.deltaTime;
            if (elapsedTime > VIEW_ATTACK_TIMEOUT)
            {
                // Runs before Cancel because the timeout handling reads the task for its log and
                // report.
                ViewAttackTimedOut(result, attackTask);
                attackTask.Cancel();
                attackTask = null;
            }
        }

        if (result.From != null && !result.From.Dead)
        {
            result.From.squad.UnitController.Idle();
        }

        yield return StartCoroutine(CheckShogunKillRewards());

        if (result != null)
        {
            yield return StartCoroutine(CheckAttackSkillTriggers(result));
        }

        combatManager.UpdateStatusesIcons();
    }

    /// <summary>
    /// Applies one target's hit from the result: it plays the voiceover, calls GetHit with that
    /// unit's HitResult and damage types, clears WaitingToGetHit and refreshes the SP bar. The
    /// target's unit must have an entry in result.Hit, or the dictionary lookup throws.
    /// </summary>
    public void AttackHit(CombatUnitController target, AttackResult result, bool playAnimation)
    {
        combatManager.Voiceover.AttackHit(target.Squad, result);
        target.GetHit(result.Hit[target.Squad.SquadUnit], result.DamageTypes, false, result.From, playAnimation);
        target.Squad.SquadUnit.WaitingToGetHit = false;
        combatManager.HUDController.UpdateSPBar();
    }

    /// <summary>
    /// In test-fight mode it only logs the mission code, the result and the task container's name,
    /// then returns. Otherwise it reports to the combat facade and settles every target. Units
    /// still waiting for a hit receive it now, animated only if the hit is damaging, while the rest
    /// just refresh their HP display.
    /// </summary>
    private void ViewAttackTimedOut(AttackResult result, TaskStatus attackTask)
    {
        if (combatManager.IsTestFightMode)
        {
            log.ErrorFormat("TimeOut error attack - {0} - {1} - {2}", combatManager.MissionData.MissionCode, result.ToString(), ((attackTask.GetTask() as TaskContainer)).Name);
            return;
        }
        else
        {
            combatFacade.ViewAttackTimedOut(combatManager.MissionData.MissionCode, result, attackTask);
        }
        foreach (Unit targetUnit in result.To)
        {
            if (targetUnit.WaitingToGetHit)
            {
                AttackHit(targetUnit.squad.UnitController, result, result.Hit[targetUnit].IsDamaging);
            }
            else
            {
                targetUnit.squad.UpdateCurrentHP();
            }
        }
    }

    /// <summary>
    /// For opponent-targeted attacks without the Powerless rule, it runs on-hit, then damage, then
    /// on-get-hit triggers in that order. The on-kill trigger fires at most once per attack, for
    /// the first dead target found while the wave or combat continues. The unit-killed trigger
    /// follows only if the wave or combat is still not over afterward.
    /// </summary>
    public IEnumerator CheckAttackSkillTriggers(AttackResult result)
    {
        if (combatManager.RulesManager.SpecialRule != SpecialRule.Powerless && result.SelectedAttack.Definition.TargetType == TargetType.Opponent)
        {
            yield return StartCoroutine(combatManager.SkillsManager.TriggerOnHit(result));
            yield return StartCoroutine(CheckDamageSkillTriggers(result.Hit));
            yield return StartCoroutine(combatManager.SkillsManager.TriggerOnGetHit(result));

            bool anyUnitKilled = false;
            foreach (Unit targetUnit in result.To)
            {
                if (targetUnit.Dead && !combatManager.IsWaveOrCombatCompleted())
                {
                    yield return StartCoroutine(combatManager.SkillsManager.TriggerOnKill(result));
                    anyUnitKilled = true;
                    break;
                }
            }

            if (anyUnitKilled && !combatManager.IsWaveOrCombatCompleted())
            {
                yield return StartCoroutine(combatManager.SkillsManager.TriggerOnUnitKilled(result));
            }
        }
    }

    public IEnumerator CheckDamageSkillTriggers(Dictionary<Unit, HitResult> hits)
    {
        if (combatManager.RulesManager.SpecialRule != SpecialRule.Powerless)
        {
            yield return StartCoroutine(combatManager.SkillsManager.TriggerOnGetDamaged(hits));
        }
    }

    /// <summary>
    /// Runs only while the user's shogun is deployed and alive. It gathers opponent units that are
    /// dead, carry a hero kill reward and have not shown it yet; setting DeathRewardShown here
    /// keeps a unit from being rewarded twice across attacks. The reward task is awaited, and a
    /// null task means nothing to wait for.
    /// </summary>
    public IEnumerator CheckShogunKillRewards()
    {
        if (combatManager.UserHasShogunDeployed && !combatManager.UserShogun.Dead)
        {
            List<Unit> units = new List<Unit>();
            foreach (Unit unit in combatManager.Opponent.Units)
            {
                if (unit.Dead && !unit.DeathRewardShown && unit.LevelStatsDefinition.HeroKillReward != null)
                {
                    unit.DeathRewardShown = true;
                    units.Add(unit);
                }
            }

            TaskStatus rewardTask = combatManager.CreateShogunKillReward(units);
            if (rewardTask != null)
            {
                while (!rewardTask.Completed)
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Dead squads do not move. Moving to InitialPosition picks the walk-back task and any other
    /// point picks the walk-attack task; once the walk completes, the squad's position is set to
    /// the target.
    /// </summary>
    private IEnumerator JumpSquad(CombatSquad squad, Vector3 targetPosition)
    {
        if (!squad.Dead)
        {
            string taskName = targetPosition == squad.InitialPosition ? squad.SquadUnit.Definition.ViewDefinition.TasksDefinition.WalkBack : squad.SquadUnit.Definition.ViewDefinition.TasksDefinition.WalkAttack;
            TaskStatus jumpStatus = squad.UnitController.Walk(taskName, targetPosition);
            while (!jumpStatus.Completed)
            {
                yield return null;
            }
            squad.SetPosition(targetPosition);
        }
    }

    /// <summary>
    /// Ends the return trip: it marks the walk back done, faces the opponent side and idles. It
    /// also runs for living ranged attackers that never moved.
    /// </summary>
    private void DoneJumpingBack(CombatSquad squad)
    {
        squad.DoneWalkingBack();
        squad.LookAtOpponentSide(true);
        squad.UnitController.Idle();
    }
}
