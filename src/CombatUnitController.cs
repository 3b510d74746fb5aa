/*
 * Drives one combat unit's view through a finite state machine with idle, walking, attacking,
 * dying, disappearing, reappearing, waiting-to-resurrect, resurrecting and cheering states. Public
 * requests such as Walk, Attack, Die and the two resurrections only build a configured task, store
 * it in a pending field and return its status. On a later frame, Updating calls fsm.Update, and
 * the current state's method starts the pending task on the task manager's "Combat" group, keeps
 * the returned status, clears the pending field and switches state. Task statuses then decide when
 * each state ends. Hits, sounds and animations are routed through the squad's unit definition and
 * the view controller.
 */
using System.Collections.Generic;
using Calnorex.Commons.Actors.Triggers;
using Calnorex.Commons.Events;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Models.Views;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Tasks.Units;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Characters.Controller;

/// <summary>
/// Controller para os personagens no combate.
/// </summary> 
public class CombatUnitController : AvatarController
{
    /// <summary>
    /// dispatched when this unit performs a hit that must be shown on view 
    /// </summary>
    public WeakEvent<UnitHitEventArgs> OnViewGetHit = new WeakEvent<UnitHitEventArgs>();

    public string UnitData = string.Empty;

    // amount of units underground after he goes away
    private const float DISAPPEAR_DIST = 2.0f;

    // names of animator events. Used to trigger sounds.
    private const string DIE_ANIMATION_EVENT = "die";
    private const string FALL_ANIMATION_EVENT = "fall";

    /// <summary>
    /// Fallback task names, used when the unit's view definition or the attack definition leaves
    /// the task name empty.
    /// </summary>
    public const string DEFAULT_WALK_TASK = "UnitWalk";
    public const string DEFAULT_ATTACK_TASK = "DefaultAttack";
    public const string DEFAULT_DEATH_TASK = "DefaultDeath";
    public const string DEFAULT_RESURRECT_BY_LIVES_TASK = "DefaultResurrectByLives";
    public const string DEFAULT_RESURRECT_BY_GEMS_TASK = "DefaultResurrectByGems";
    /// <summary>
    /// ANIM_IDLE is also the name registered for the idle state in CreateFSM.
    /// </summary>
    public const string ANIM_IDLE = "Idle";
    public const string ANIM_RUNNING = "Running";

    // estados (fsm states)
    protected const int STATE_IDLE = 0;
    /// <summary>
    /// These ids are registered with their state names in CreateFSM. IsWaitingToResurrect matches
    /// the name registered for id 6, not the id itself.
    /// </summary>
    private const int STATE_WALKING = 1;
    private const int STATE_ATTACKING = 2;
    private const int STATE_DYING = 3;
    private const int STATE_DISAPPEARING = 4;
    private const int STATE_REAPPEARING = 5;
    private const int STATE_WAITING_TO_RESURRECT = 6;
    private const int STATE_RESURRECTING = 7;
    private const int STATE_CHEERING = 8;

    /// <summary>
    /// Makes the first Idle call play the idle animation even when the view already reports it as
    /// playing.
    /// </summary>
    private bool initialIdle = true;

    protected TaskManager taskManager;
    protected UnitSettings unitSettings;
    protected CombatViewSettings combatViewSettings;
    protected SoundManager soundManager;
    protected InterpretSoundEvent interpretSoundEvent;
    protected CombatFacade combatFacade;

    public CombatSquad Squad;

    //used to help during debugging
    public bool DumpNow = false;

    //Controller for the unit FSM
    protected FiniteStateMachine fsm;

    //Flags for handling Disappearing and Reappearing
    TaskStatus disappearing;
    TaskStatus reappearing;

    //Tasks for controling the unit walk, attack and death
    protected TaskStatus walkStatus;
    /// <summary>
    /// Each pending ITask is set by a public request and set back to null by a state method once it
    /// has started. The paired TaskStatus tracks the running task and feeds the Is* checks.
    /// </summary>
    protected ITask walkTask;
    protected TaskStatus attackStatus;
    protected ITask attackTask;
    protected TaskStatus dyingStatus;
    protected ITask dyingTask;

    //Tasks for resurrecting 
    protected TaskStatus resurrectByLivesStatus;
    protected ITask resurrectByLivesTask;
    protected TaskStatus resurrectByGemsStatus;
    protected ITask resurrectByGemsTask;

    /// <summary>
    /// Added in Init, so Shake and ShakeGetHit need Init to have run.
    /// </summary>
    protected Shaker shaker;

    //Force of the BounceShaken when receiving damage
    private static readonly Vector3 GET_HIT_SHAKE_FORCE = new Vector3(0.05f, 0f, 0.05f);

    // tempo gasto sacodindo o personagem ao ser atingido por um golpe.
    private const float GET_HIT_SHAKE_DURATION = 0.35F;

    public override bool RequiresContext
    {
        get { return false; }
    }

    /// <summary>
    /// Looked up from the injection context on every access rather than cached.
    /// </summary>
    protected TaskConfiguredManager taskConfiguredManager
    {
        get { return Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager"); }
    }

    /// <summary>
    /// Squad must be set before any attack, death or resurrection request, because each one reads
    /// the combat manager through it.
    /// </summary>
    protected CombatManager combatManager
    {
        get { return Squad.CombatManager; }
    }

    /// <summary>
    /// returns the anchor on unit that represents the place where a attack must hit
    /// </summary>
    /// <value>The chest anchor.</value>
    public Transform ChestAnchor
    { get { return viewController.TryGetAnchor("chest"); } }

    /// <summary>
    /// Uses TryGetAnchor, so like ChestAnchor it can be null when the view has no such anchor.
    /// Updating checks ChestAnchor for null for this reason.
    /// </summary>
    public Transform ProjectileSourceAnchor
    { get { return viewController.TryGetAnchor("projectileSource"); } }

    /// <summary>
    /// The dead flag belongs to the squad; this controller keeps no dead state of its own.
    /// </summary>
    public bool Dead
    { get { return Squad.Dead; } }

    /// <summary>
    /// A null status means no task was started or the status was cleared. A completed status also
    /// counts as not walking, and the other Is* checks follow the same rule.
    /// </summary>
    protected bool IsWalking()
    {
        return walkStatus != null && !walkStatus.Completed;
    }

    protected bool IsAttacking()
    {
        return attackStatus != null && !attackStatus.Completed;
    }

    protected bool IsDying()
    {
        return dyingStatus != null && !dyingStatus.Completed;
    }

    protected bool IsResurrectingByLives()
    {
        return resurrectByLivesStatus != null && !resurrectByLivesStatus.Completed;
    }

    protected bool IsResurrectingByGems()
    {
        return resurrectByGemsStatus != null && !resurrectByGemsStatus.Completed;
    }

    /// <summary>
    /// the position that units look when they are attacked
    /// </summary>
    /// <value>The look target.</value>
    public virtual Vector3 LookAtTarget
    { get { return viewController.transform.position; } }

    public virtual Vector3 FeetPosition
    { get { return viewController.transform.position; } }

    /// <summary>
    /// Always false for a dead unit, whatever the view reports.
    /// </summary>
    public virtual bool Animating
    { get { return !Dead && viewController.Animating; } }

    /// <summary>
    /// Compares against the state name registered in CreateFSM, so renaming that state breaks this
    /// check.
    /// </summary>
    public bool IsWaitingToResurrect
    { get { return fsm.CurrentState.Name == "WaitingToResurrect"; } }

    /// <summary>
    /// The FSM is built and set to idle before the injected services and settings are fetched.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        CreateFSM();
        fsm.SetInitialState(STATE_IDLE);

        // get object from injection context
        taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
        unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
        combatViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
        soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        combatFacade = Context.Instance.GetObject<CombatFacade>("combatFacade");

        shaker = gameObject.AddComponent<Shaker>();
    }

    /// <summary>
    /// Virtual so subclasses can register different states. Every id this class passes to
    /// ChangeToState must be added here.
    /// </summary>
    protected virtual void CreateFSM()
    {
        fsm = new FiniteStateMachine();
        fsm.AddState(STATE_IDLE, ANIM_IDLE).SetInStateMethod(StateIdle);
        fsm.AddState(STATE_WALKING, "Walking").SetInStateMethod(StateWalking);
        fsm.AddState(STATE_ATTACKING, "Attacking").SetInStateMethod(StateAttacking);
        fsm.AddState(STATE_DYING, "Dying").SetInStateMethod(StateDying);
        fsm.AddState(STATE_DISAPPEARING, "Disappearing").SetInStateMethod(StateDisappearing);
        fsm.AddState(STATE_REAPPEARING, "Reappearing").SetInStateMethod(StateReappearing);
        fsm.AddState(STATE_WAITING_TO_RESURRECT, "WaitingToResurrect").SetInStateMethod(StateWaitingToResurrect);
        fsm.AddState(STATE_RESURRECTING, "Resurrecting").SetInStateMethod(StateResurrecting);
        fsm.AddState(STATE_CHEERING, "Cheering").SetInStateMethod(StateCheering);
    }

    /// <summary>
    /// Starts at most one pending task per tick, in priority order: walk first, then attack, then
    /// death.
    /// </summary>
    protected virtual void StateIdle()
    {
        if (walkTask != null)
        {
            walkStatus = taskManager.Execute(walkTask, "Combat");
            walkTask = null;
            fsm.ChangeToState(STATE_WALKING);
        }
        else if (attackTask != null)
        {
            attackStatus = taskManager.Execute(attackTask, "Combat");
            attackTask = null;
            fsm.ChangeToState(STATE_ATTACKING);
        }
        else if (dyingTask != null)
        {
            dyingStatus = taskManager.Execute(dyingTask, "Combat");
            dyingTask = null;
            fsm.ChangeToState(STATE_DYING);
        }
    }

    /// <summary>
    /// When the current walk has finished, a queued walk starts without leaving this state, so
    /// consecutive Walk calls chain together.
    /// </summary>
    protected virtual void StateWalking()
    {
        if (!IsWalking())
        {
            walkStatus = null;
            if (walkTask != null)
            {
                walkStatus = taskManager.Execute(walkTask, "Combat");
                walkTask = null;
            }
        }

        // An attack switches state without cancelling the walk status. Death, by contrast, stops
        // the walk first.
        if (attackTask != null)
        {
            attackStatus = taskManager.Execute(attackTask, "Combat");
            attackTask = null;
            fsm.ChangeToState(STATE_ATTACKING);
        }
        else if (dyingTask != null)
        {
            StopWalking();
            dyingStatus = taskManager.Execute(dyingTask, "Combat");
            dyingTask = null;
            fsm.ChangeToState(STATE_DYING);
        }
    }

    /// <summary>
    /// Death preempts a running attack by skipping it. Otherwise the unit falls back to idle once
    /// the attack status completes.
    /// </summary>
    protected virtual void StateAttacking()
    {
        if (dyingTask != null)
        {
            StopAttacking();
            dyingStatus = taskManager.Execute(dyingTask, "Combat");
            dyingTask = null;
            fsm.ChangeToState(STATE_DYING);
        }
        else if (!IsAttacking())
        {
            Idle();
        }
    }

    /// <summary>
    /// Disappear is called on every tick until it changes state, so an override that does nothing
    /// leaves the unit in this state.
    /// </summary>
    protected virtual void StateDying()
    {
        if (!IsDying())
        {
            Disappear();
        }
    }

    /// <summary>
    /// Waits for the Disappear task to finish. A user-team unit that is out of combat position and
    /// can still resurrect is brought back; every other unit is removed.
    /// </summary>
    private void StateDisappearing()
    {
        if (disappearing != null && disappearing.Completed)
        {
            if (Squad.IsUserTeam && !Squad.InCombatPosition && Squad.SquadUnit.CanResurrect)
            {
                disappearing = null;
                Reappear();
            }
            else
            {
                Remove();
            }
        }
    }

    /// <summary>
    /// After reappearing, the unit waits for a resurrect request instead of going straight to idle.
    /// </summary>
    private void StateReappearing()
    {
        if (reappearing != null && reappearing.Completed)
        {
            reappearing = null;
            fsm.ChangeToState(STATE_WAITING_TO_RESURRECT);
        }
    }

    /// <summary>
    /// Lives are checked before gems. If both tasks were requested before this tick, both are
    /// started.
    /// </summary>
    protected virtual void StateWaitingToResurrect()
    {
        if (resurrectByLivesTask != null)
        {
            resurrectByLivesStatus = taskManager.Execute(resurrectByLivesTask, "Combat");
            resurrectByLivesTask = null;
            fsm.ChangeToState(STATE_RESURRECTING);
        }

        if (resurrectByGemsTask != null)
        {
            resurrectByGemsStatus = taskManager.Execute(resurrectByGemsTask, "Combat");
            resurrectByGemsTask = null;
            fsm.ChangeToState(STATE_RESURRECTING);
        }
    }

    /// <summary>
    /// Returns to idle only when neither resurrection status is running; a null status counts as
    /// finished.
    /// </summary>
    protected virtual void StateResurrecting()
    {
        if (!IsResurrectingByLives() && !IsResurrectingByGems())
        {
            Idle();
        }
    }

    private void StateCheering()
    {
    }

    /// <summary>
    /// Disables the view's main collider and hooks the "fall" and "die" animator events to their
    /// sounds.
    /// </summary>
    public override void SetView(ActorViewController newView, List<ViewAnchorDefinition> anchors, float? scale)
    {
        base.SetView(newView, anchors, scale);

        viewController.MainCollider.enabled = false;

        //Setting up animation event triggers
        viewController.AddAnimationEventTrigger(new ActionAnimationEventTrigger(FALL_ANIMATION_EVENT, false, OnFall));
        viewController.AddAnimationEventTrigger(new ActionAnimationEventTrigger(DIE_ANIMATION_EVENT, false, OnDie));
    }

    /// <summary>
    /// Only the first target supplies the hit anchor, hit position, squad and view, so targets must
    /// hold at least one element. targetsViews may be null.
    /// </summary>
    public TaskStatus Attack(AttackResult result, CombatUnitController[] targets, ActorViewController[] targetsViews)
    {
        var taskName = (!string.IsNullOrEmpty(result.SelectedAttack.Definition.Task) ? result.SelectedAttack.Definition.Task : DEFAULT_ATTACK_TASK);
        var hitAnchor = targets[0].ChestAnchor;
        var hitPosition = targets[0].Squad.GetPosition();
        var targetSquad = targets[0].Squad;
        var targetView = (targetsViews != null ? targetsViews[0] : null);
        // Picked from the target's team: a target on the attacker team gives CentralDefenderPos,
        // and a target on any other team gives CentralAttackerPos.
        var centralAttackAttackPosition = (targetSquad.Team == UnitTeam.Attacker) ? combatManager.SquadsManager.CentralDefenderPos : combatManager.SquadsManager.CentralAttackerPos;

        var logEntryParameters = new Dictionary<string, string>();

        //note! new flow for attack => all attacks are initiated by the player => so he has to know
        //the attack gender and all gender-dependent sounds. Thus this gender have be transmitted to view thru item parameter
        if (result.From != null)
            logEntryParameters.Add("attackerGender", result.From.Customization.Gender.ToString());

        // a nova tarefa de PlayerAttack, Defend e PlayerSkill são as mesmas,
        // com exceção da posição final.
        attackTask = taskConfiguredManager.Create(taskName, new
        {
            result,
            unit = this,
            view = viewController,
            targets,
            targetsViews,
            targetView,
            lookAtTarget = result.SelectedAttack.Definition.View.LookAtTarget,
            projectileSource = ProjectileSourceAnchor,
            hitPosition,
            hitAnchor,
            parent = ItemsRootController.Instance.transform,
            combatCenter = combatManager.SquadsManager.CombatCenter,
            centralAttackPosition = centralAttackAttackPosition,
            soundId = result.SelectedAttack.Definition.View.SoundId,
            parameters = logEntryParameters
        });

        // The task is only queued here. StateIdle or StateWalking starts it, so the returned
        // status belongs to a task that has not run yet.
        return attackTask.GetStatus();
    }

    /// <summary>
    /// Falls back to DEFAULT_DEATH_TASK when the unit definition's Death name is empty. The task is
    /// started from the idle, walking or attacking state.
    /// </summary>
    public TaskStatus Die()
    {
        var taskName = (!string.IsNullOrEmpty(Squad.SquadUnit.Definition.ViewDefinition.TasksDefinition.Death) ? Squad.SquadUnit.Definition.ViewDefinition.TasksDefinition.Death : DEFAULT_DEATH_TASK);
        dyingTask = taskConfiguredManager.Create(taskName, new { unit = this, view = viewController, parent = ItemsRootController.Instance.transform, camera = combatManager.CameraController });
        return dyingTask.GetStatus();
    }

    /// <summary>
    /// Picked up only in the waiting-to-resurrect state; in any other state the pending task stays
    /// parked.
    /// </summary>
    public virtual TaskStatus ResurrectByLives()
    {
        var taskName = (!string.IsNullOrEmpty(Squad.UnitViewDef.TasksDefinition.ResurrectByLives) ? Squad.UnitViewDef.TasksDefinition.ResurrectByLives : DEFAULT_RESURRECT_BY_LIVES_TASK);
        resurrectByLivesTask = taskConfiguredManager.Create(taskName, new { unit = this, view = viewController, parent = ItemsRootController.Instance.transform, camera = combatManager.CameraController });
        return resurrectByLivesTask.GetStatus();
    }

    public virtual TaskStatus ResurrectByGems()
    {
        var taskName = (!string.IsNullOrEmpty(Squad.UnitViewDef.TasksDefinition.ResurrectByGems) ? Squad.UnitViewDef.TasksDefinition.ResurrectByGems : DEFAULT_RESURRECT_BY_GEMS_TASK);
        resurrectByGemsTask = taskConfiguredManager.Create(taskName, new { unit = this, view = viewController, parent = ItemsRootController.Instance.transform, camera = combatManager.CameraController });
        return resurrectByGemsTask.GetStatus();
    }

    public void Idle()
    {
        Idle(0.1f);
    }

    public void Idle(float blendingTime)
    {
        // Restarts the idle clip at a random normalized time between 0 and 1, but only on the
        // first call or when idle is not already playing.
        if (initialIdle || !viewController.IsPlaying(ANIM_IDLE))
        {
            initialIdle = false;
            PlayAnimation(ANIM_IDLE, blendingTime, 1, RandomUtils.Default.Range(0f, 1f));
        }

        // fsm is null if Idle runs before Init has built it.
        if (fsm != null)
        {
            fsm.ChangeToState(STATE_IDLE);
        }
        // Subclass hook that runs after every Idle call, whether or not the animation restarted.
        OnIdle();
    }

    protected virtual void OnIdle()
    {
    }

    protected ITask CreateAnimationTask(string animName, bool waitForCompletion = true)
    {
        return new PlayAnimationTask(this.viewController, 0, animName, waitForCompletion);
    }

    public TaskStatus Walk(Vector3 targetPosition)
    {
        return Walk(null, targetPosition);
    }

    /// <summary>
    /// A null or empty name falls back to the view definition's Walk task, then to
    /// DEFAULT_WALK_TASK. Speed and the walk and jump sound ids come from the same view definition.
    /// </summary>
    public TaskStatus Walk(string taskName, Vector3 targetPosition)
    {
        if (string.IsNullOrEmpty(taskName))
            taskName = (!string.IsNullOrEmpty(Squad.SquadUnit.Definition.ViewDefinition.TasksDefinition.Walk) ? 
                Squad.SquadUnit.Definition.ViewDefinition.TasksDefinition.Walk : DEFAULT_WALK_TASK);

        walkTask = taskConfiguredManager.Create(taskName, new
        {
            parent = ItemsRootController.Instance.transform,
            unit = this,
            targetPosition,
            speed = Squad.SquadUnit.Definition.ViewDefinition.Speed,
            walkSoundId = Squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.WalkSoundId,
            jumpSoundId = Squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.JumpSoundId
        });
        
        return walkTask.GetStatus();
    }

    /// <summary>
    /// Cancels and clears the walk status only while it is still running; a finished status is left
    /// as it is.
    /// </summary>
    protected void StopWalking()
    {
        if (IsWalking())
        {
            walkStatus.Cancel();
            walkStatus = null;
        }
    }

    protected void PauseWalking()
    {
        if (walkStatus != null && walkStatus.Running)
            walkStatus.Pause();
    }

    protected void ResumeWalking()
    {
        if (walkStatus != null && walkStatus.Paused)
            walkStatus.Resume();
    }

    /// <summary>
    /// Skips the attack task rather than cancelling it, then clears its status.
    /// </summary>
    protected void StopAttacking()
    {
        if (IsAttacking())
        {
            attackStatus.Skip();
            attackStatus = null;
        }
    }

    public virtual void PreGetHit(int damage)
    {
    }

    /// <summary>
    /// Squad-level hit display runs only when the squad has a view. Sounds and the hit animation
    /// run only for damaging hits, and OnViewGetHit is dispatched for every hit.
    /// </summary>
    public void GetHit(HitResult hit, HashSet<DamageType> damageTypes, bool showDamageTypeName, Unit attacker, bool playAnimation)
    {
        if (Squad.View != null)
        {
            Squad.GetHit(hit, damageTypes, showDamageTypeName);
        }
        if (hit.IsDamaging)
        {
            combatManager.TerrainManager.PlayTerritoryHitSound(hit);
            GetDamaged(attacker, hit.Critical);
            if (playAnimation)
            {
                PlayGetHitAnimation();
            }
        }
        if (OnViewGetHit != null)
        {
            OnViewGetHit.Dispatch(this, new UnitHitEventArgs(hit, attacker));
        }
    }

    /// <summary>
    /// A living unit whose status forbids animating is shaken instead, because PlayAnimation would
    /// do nothing for it. Otherwise the default get-hit clip, chosen by Dead, plays with a 0.1 s
    /// blend.
    /// </summary>
    protected virtual void PlayGetHitAnimation()
    {
        if (viewController != null && Squad.SquadUnit.GetStatusCanAnimateOnGetHit())
        {
            if (!Dead && !Squad.SquadUnit.GetStatusCanAnimate())
            {
                ShakeGetHit();
            }
            else
            {
                string anim = combatViewSettings.AnimationsDefinition.GetDefaultGetHitAnimation(Dead);
                PlayAnimation(anim, 0.1f);
            }
        }
    }

    protected void ShakeGetHit()
    {
        Shake(GET_HIT_SHAKE_FORCE, GET_HIT_SHAKE_DURATION);
    }

    public void Shake(Vector3 force, float? duration = null)
    {
        shaker.Shake(force, duration);
    }

    //Plays sounds and other reactions for receiving a damaging hit
    protected virtual void GetDamaged(Unit attacker, bool critical)
    {
        // The attacker's hit sound plays even when this unit is dead. This unit's own reaction
        // sounds need it alive.
        if (attacker != null)
        {
            PlaySound(attacker.HitSoundId);
        }

        if (!Dead)
        {
            // A critical hit with no critical sound defined falls through to the ordinary get-hit
            // sound.
            if (critical && !string.IsNullOrEmpty(Squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.CriticalSoundId))
            { 
                PlaySound(Squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.CriticalSoundId);
            }
            else if (!string.IsNullOrEmpty(Squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.GetHitSoundId))
            {
                PlaySound(Squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.GetHitSoundId);
            }
        }
    }

    private void OnFall()
    {
        PlaySound(Squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.FallSoundId);
    }

    private void OnDie()
    {
        PlaySound(Squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.DeathSoundId);
    }

    /// <summary>
    /// Empty ids are ignored. The id is resolved with a "gender" parameter taken from the unit's
    /// customization before it plays.
    /// </summary>
    private void PlaySound(string soundId)
    {
        if (!string.IsNullOrEmpty(soundId))
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>() { { "gender", Squad.SquadUnit.Customization.Gender.ToString() } };

            soundManager.PlaySound(NameResolver.Resolve(soundId, parameters));
        }
    }

    /// <summary>
    /// A unit that cannot resurrect or is out of combat position sinks DISAPPEAR_DIST below its
    /// current spot, for example from y 0 to y -2. A resurrectable unit in combat position instead
    /// waits in place to be resurrected.
    /// </summary>
    protected virtual void Disappear()
    {
        if (!Squad.SquadUnit.CanResurrect || !Squad.InCombatPosition)
        {
            disappearing = taskConfiguredManager.Execute("Disappear", new
            {
                transform,          // transform def
                parent = ItemsRootController.Instance.transform,
                position = transform.position + Vector3.down * DISAPPEAR_DIST,
                gameobject = viewController.gameObject, // game target
                layer = "Groundfloor", // layer to limit
                shadowContainer = viewController.ShadowContainer //shadow controller
            }, "Combat");

            fsm.ChangeToState(STATE_DISAPPEARING);
        }
        else if (Squad.SquadUnit.CanResurrect)
        {
            fsm.ChangeToState(STATE_WAITING_TO_RESURRECT);
        }
    }

    /// <summary>
    /// Snaps the squad to its initial position and the unit 2 units below it, so the Reappear task
    /// raises the unit back to the initial position.
    /// </summary>
    protected virtual void Reappear()
    {
        Squad.SetPosition(Squad.InitialPosition);
        Vector3 pos = Squad.InitialPosition + (Vector3.down * DISAPPEAR_DIST);
        SetPosition(pos);

        reappearing = taskConfiguredManager.Execute("Reappear", new
        {
            transform,          // transform do dono
            parent = ItemsRootController.Instance.transform,
            position = Squad.InitialPosition,
            gameobject = viewController.gameObject, // object that will be limited to being over level map
            layer = "Groundfloor", // layer to limit
            shadowContainer = viewController.ShadowContainer
        }, "Combat");

        fsm.ChangeToState(STATE_REAPPEARING);
    }

    public void LookAtUnit(CombatUnitController target)
    {
        LookAtPosition(target.LookAtTarget, true);
    }

    public void PauseAnimating()
    {
        viewController.PauseAnimating();
    }

    public void ResumeAnimating()
    {
        viewController.ResumeAnimating();
    }

    public void PlayAnimation(string animationName)
    {
        PlayAnimation(animationName, 0.0f);
    }

    public void PlayAnimation(string animationName, float blendingTime)
    {
        PlayAnimation(animationName, blendingTime, 1F);
    }

    public void PlayAnimation(string animationName, float blendingTime, float speed)
    {
        PlayAnimation(animationName, blendingTime, speed, float.NegativeInfinity);
    }

    /// <summary>
    /// Every PlayAnimation overload ends here and plays nothing while the unit's status forbids
    /// animating. The shorter overloads default to a blend of 0, a speed of 1 and a normalizedTime
    /// of negative infinity.
    /// </summary>
    public virtual void PlayAnimation(string animationName, float blendingTime, float speed, float normalizedTime)
    {
        if (Squad.SquadUnit.GetStatusCanAnimate())
        {
            viewController.PlayAnimation(animationName, blendingTime, speed, normalizedTime);
        }
    }
    
    protected override void Updating()
    {
        base.Updating();

        // Runs the current state's method each frame; all pending tasks are started from here.
        if (fsm != null)
        {
            fsm.Update();
        }

        // Keeps the shadow under the chest anchor, flattened to y 0.
        if (viewController.ShadowContainer != null && ChestAnchor != null) 
            viewController.ShadowContainer.transform.position = new Vector3(ChestAnchor.position.x, 0, ChestAnchor.position.z);

        // One-shot: DumpNow resets itself, so Dump runs once each time the flag is set.
        if (DumpNow)
        {
            DumpNow = false;
            Dump();
        }
    }

    public virtual void Dump() { }

    protected void CancelTask(TaskStatus task)
    {
        if (task != null && !task.Completed)
        {
            task.Cancel();
            task = null;
        }
    }

    /// <summary>
    /// Stops coroutines before base removal, then cancels the walk, attack, dying, disappearing and
    /// lives-resurrection statuses if they are unfinished.
    /// </summary>
    protected override void Removing()
    {
        StopAllCoroutines();

        base.Removing();

        CancelTask(walkStatus);
        CancelTask(attackStatus);
        CancelTask(dyingStatus);
        CancelTask(disappearing);
        CancelTask(resurrectByLivesStatus);
    }

    /// <summary>
    /// The values of a task run on a unit, in the order of the task's parameters.
    /// </summary>
    public static System.Tuple<T1, T2, T3> AND<T1, T2, T3>(T1 first, T2 second, T3 third)
    {
        return System.Tuple.Create(first, second, third);
    }

    public static System.Tuple<T1, T2, T3, T4> AND<T1, T2, T3, T4>(T1 first, T2 second, T3 third, T4 fourth)
    {
        return System.Tuple.Create(first, second, third, fourth);
    }
}
