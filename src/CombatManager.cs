/*
 * Runs one combat session from setup to world exit as a set of Unity coroutines that share this
 * component's fields. PrepareCombatWorld resolves services from the context, builds the attacker
 * and defender players, loads the terrain and both teams, and then starts PresentCombat, which
 * plays the intro and moves to deployment. StartFight seeds the combat random service and runs
 * CombatingCoroutine, which alternates turns and rounds, resolves attacks and spells, and swaps in
 * new waves until the rules report a win or loss. FinishingCombat then plays the end cinematics
 * and result popups, and ExitCombat sends the finish command and switches to the next world. Most
 * members read fields that PrepareCombatWorld fills, so it has to run first, and many loops wait
 * while Paused is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Display;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Combat;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Combat.Rule;
using Calnorex.Game.Effects;
using Calnorex.Game.Events;
using Calnorex.Game.Facades.Ads;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Dungeons;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Locks;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Stats;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Loading;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Assets;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Combat.Events;
using Calnorex.Game.Models.Counters;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Popups;
using Calnorex.Game.Settings.Assets;
using Calnorex.Game.Settings.Combat;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Tutorial.Combat;
using Calnorex.Game.UI.Parts.Cards;


/// <summary>
/// Coordinates a single combat on the scene. RequiredScope "Combat" is the same scope name passed
/// to every task execution, task clearing and prefab pool call in this class.
/// </summary>
public class CombatManager : Actor
{
    #region Constants
    /// <summary>
    /// Resurrection view timeout compared against accumulated Time.deltaTime, so it is measured in
    /// scaled game time: at a combat speed of 4 it passes after about 2.5 real seconds.
    /// </summary>
    private const float VIEW_RESURRECTION_TIMEOUT = 10;
    /// <summary>
    /// Storage name used both for the capacity queries in PrepareCombatWorld and for the
    /// FullStorageEventArgs raised when an undeploy would overflow it.
    /// </summary>
    private const string UNITS_STORAGE_NAME = "warTemple";

    public static bool LOG_COMBAT = false;
    #endregion

    #region Readonly fields
    //Managers
    private bool isTestFightMode = false;

    private Calnorex.Commons.Locale.I18n i18n;
    public Calnorex.Game.Facades.Items.GameItemFacade ItemFacade;
    private Calnorex.Commons.Popups.PopupManager popupManager;
    private TaskManager taskManager;
    private Calnorex.Commons.Tasks.TaskConfiguredManager taskConfiguredManager;
    private Calnorex.Game.Facades.Combat.CombatFacade combatFacade;
    private Calnorex.Game.Facades.Arena.ArenaFacade arenaFacade;
    private Calnorex.Game.Facades.Stats.GameUserStatsFacade userStatsFacade;
    private Calnorex.Game.Facades.Maps.MapFacade mapFacade;
    private WorldSwitcher worldSwitcher;
    public Calnorex.Game.Facades.Heroes.HeroFacade HeroFacade;
    private Calnorex.Game.Facades.Units.UnitFacade unitFacade;
    private ApplicationManager applicationManager;
    private Calnorex.Commons.Facades.Tutorials.TutorialFacade tutorialFacade;
    private Calnorex.Game.Tutorial.Combat.TutorialCombatReporter tutorialCombatReporter;
    private Calnorex.Game.Facades.Locks.GameLockFacade lockFacade;
    private Calnorex.Game.Facades.Dungeons.DungeonsFacade dungeonsFacade;
    private Calnorex.Game.Facades.Combat.FightModeFacade fightModeFacade;

    //Factories
    private Calnorex.Commons.Models.Items.Factories.ItemViewFactory viewFactory;

    //Settings
    private Calnorex.Game.Settings.Units.TeamSettings teamSettings;
    private Calnorex.Game.Settings.Units.UnitSettings unitSettings;
    private Calnorex.Commons.Settings.Views.ViewSettings viewSettings;
    private Calnorex.Game.Settings.Units.CombatViewSettings combatViewSettings;
    private Calnorex.Game.Settings.Combat.CombatTerrainsViewSettings combatTerrainsViewSettings;
    private Calnorex.Game.Settings.Assets.AssetsSettings assetsSettings;

    //Camera
    private CombatCameraController cameraController;

    //Squads managers
    private Calnorex.Game.Combat.SquadsManager squadsManager;
    private Calnorex.Game.Combat.CombatTracking combatTracking;
    #endregion

    #region Instance fields
    //Counters
    private int roundsCounter = 0;

    /// <summary>
    /// Unit code to count that the user may still deploy. Deploying subtracts one and undeploying
    /// adds one back, unless IgnoreStockLimit is on.
    /// </summary>
    private Bag<int> availableArmy;
    /// <summary>
    /// Spell code to count the user owns. CastSelectedSpell removes one when the user casts a spell
    /// that is present here.
    /// </summary>
    private Bag<int> availableSpells;

    //State
    private CombatState state;

    /// <summary>
    /// Mission-type flags, recomputed from MissionData.MissionType by PrepareMissionInfo on every
    /// preparation. They only choose which conquest cinematic ShowCombatEndCinematic plays.
    /// </summary>
    private bool castleCombat = false;
    private bool towerCombat = false;
    private bool producerCombat = false;
    /// <summary>
    /// True only for a castle or tower mission that the user is defending. It turns the tower
    /// cinematic into "DefendTower".
    /// </summary>
    private bool userOwnsCastleTower = false;
    /// <summary>
    /// Unit or spell code that is unlocked or leveled by winning this mission, with the level it
    /// reaches. Null means nothing is presented after victory.
    /// </summary>
    private int? unitToPresentCode = null;
    private int unitToPresentLevel = 0;

    /// <summary>
    /// Cinematic objects that ClearCinematics removes or cancels, so that a new preparation or
    /// cinematic does not overlap an older one.
    /// </summary>
    private CinematicManager cinematic;
    private TaskStatus cinematicTask;

    /// <summary>
    /// Side the user plays, fixed in PrepareCombatWorld. User, Opponent, IsUserTurn and the team
    /// colors all derive from it.
    /// </summary>
    private UnitTeam userSide;

    /// <summary>
    /// Attack chosen for the current turn. CombatingCoroutine polls it every frame and treats null
    /// as still waiting for a choice.
    /// </summary>
    private CombatSquad selectedAttacker = null;
    /// <summary>
    /// Spell accepted by CastSelectedSpell and waiting to be resolved by the turn loop. While it is
    /// set, no other spell can be cast.
    /// </summary>
    private Spell castingSpell = null;

    private bool usedProtectionAmulet = false;
    /// <summary>
    /// Spells the user cast in this combat, counted by code and reported with the finish command.
    /// </summary>
    private Bag<int> usedSpells;

    /// <summary>
    /// Unit ids whose reward chests were collected, and unit ids that granted hero XP. Both lists
    /// are reported with the finish command.
    /// </summary>
    private List<int> collectedRewardsIds;
    private List<int> collectedShogunXPIds;

    /// <summary>
    /// Created empty on each preparation and passed unchanged to the mission or arena finish
    /// command.
    /// </summary>
    private List<ICombatEvent> combatEvents;
    #endregion

    #region Mission data
    private UserArmy userArmy;
    private bool mustShowVideo = false;
    #endregion

    #region Seeds
    /// <summary>
    /// Seed taken from MissionData when the fight starts. It feeds the fixed seed generator and is
    /// also sent back with FinishMission.
    /// </summary>
    private int combatSeed = 0;
    #endregion

    #region Result related
    /// <summary>
    /// Result sent to the server. It is set only inside SendFinishMissionCommand when the server is
    /// not ignored, and is later handed to the result popup and the world switch parameter.
    /// </summary>
    private CombatResult combatResult;
    private PausePopup pausePopup;
    #endregion

    #region Combat parameters
    /// <summary>
    /// Base speed from the "game.defaultSpeed" local property, defaulting to DEFAULT_COMBAT_SPEED.
    /// Test fight mode overrides it. ChangeCombatSpeed toggles between this value and 4.
    /// </summary>
    private float initialCombatSpeed;
    private bool initialAutoCombat;
    private float DEFAULT_COMBAT_SPEED = 1f;
    #endregion

    #region Combat parameters instances
    private float combatSpeed;
    #endregion

    #region Rewards collected as chests
    /// <summary>
    /// Reward chests currently alive in the scene. ChestRemoved drops entries, and
    /// WaitForChestsToDisappear blocks until the list is empty.
    /// </summary>
    private List<SquadRewardChestController> rewardChests;
    #endregion

    #region Shogun leveling information
    /// <summary>
    /// Hero progress for this combat. shogunXP starts at the hero's total XP and grows with kills,
    /// and shogunLevel is raised by CheckShogunLevelUp. shogunLeveledUp, once set, triggers the
    /// level-up cinematic.
    /// </summary>
    private int startingShogunLevel = 0;
    private int shogunLevel = 0;
    private int shogunXP = 0;
    private bool shogunLeveledUp = false;
    #endregion

    #region Storage control
    /// <summary>
    /// Capacity snapshot of the unit storage, read once per preparation and then tracked locally.
    /// Deploying a non-hero unit lowers the used count, and undeploying raises it.
    /// </summary>
    private int storageFullCapacity;
    private int storageUsedCapacity;
    #endregion

    #region Mission result
    private List<Calnorex.Commons.Facades.Items.ItemInfo> missionRewards;
    /// <summary>
    /// Latched to true by IsCombatCompleted the first time a win or lose condition holds, and never
    /// cleared until the next preparation.
    /// </summary>
    private bool combatCompleted;
    private bool userWon;
    /// <summary>
    /// Shared trigger handed to the flying dungeon reward effects. Setting Flag to true tells them
    /// to go away.
    /// </summary>
    private FlagTrigger destroyDungeonRewards;
    private CombatResultPopup combatResultPopup;
    private Calnorex.Commons.Facades.Items.ItemInfo dungeonCompletionReward;
    /// <summary>
    /// Set by SendFinishMissionCommand so ExitCombat does not send a second finish command after
    /// FinishingCombat has already sent one for a dungeon win.
    /// </summary>
    private bool finishCommandSent;
    #endregion

    #region Turns variables
    /// <summary>
    /// currentTurnAttacker is true while the attacker side is acting. currentRoundStartedAttacker
    /// records the side chosen by the opening draw, and each new round hands the first turn back to
    /// that side.
    /// </summary>
    private int turnsCounter;
    private bool currentTurnAttacker = false;
    private bool currentRoundStartedAttacker = false;
    #endregion

    #region Popups
    private GamePopup squadInfoPopup;
    #endregion

    #region Constructors
    /// <summary>
    /// Sets only the scope. All services and state are filled in later by Init and
    /// PrepareCombatWorld.
    /// </summary>
    public CombatManager() : base()
    {
        RequiredScope = "Combat";
    }
    #endregion

    #region Test fight mode
    public bool IsTestFightMode
    {
        get
        {
            return isTestFightMode;
        }
    }
    #endregion

    #region Services
    private Calnorex.Commons.Services.Switches.ISwitchService SwitchService
    {
        get;
        set;
    }

    private BasicEventManager BasicEventManager
    {
        get;
        set;
    }

    private Calnorex.Game.Facades.Ads.GameRewardingAdsFacade RewardingAdsFacade
    {
        get;
        set;
    }

    #endregion

    #region Views
    /// <summary>
    /// Looked up through CameraControllerProxy on every access and never cached, so it always
    /// returns the HUD that is currently registered.
    /// </summary>
    public CombatHUDController HUDController
    {
        get
        {
            return CameraControllerProxy.Instance.GetHUDController<CombatHUDController>();
        }
    }
    #endregion

    #region Sound manager
    public SoundManager SoundManager
    {
        get;
        private set;
    }
    #endregion

    #region Random Service
    /// <summary>
    /// Context-provided random service. StartingFight swaps in a fixed seed generator before any
    /// combat roll, and every random decision in this class, such as hit chances and the starting
    /// side, goes through it.
    /// </summary>
    public RandomService CombatRandomService
    {
        get;
        private set;
    }
    #endregion

    #region Resources
    public ViewSettings ViewSettings
    {
        get
        {
            return viewSettings;
        }
    }
    #endregion

    #region Camera
    public CombatCameraController CameraController
    {
        get
        {
            return cameraController;
        }
    }
    #endregion

    #region Units
    public List<Unit> Units
    {
        get;
        private set;
    }

    public SquadsManager SquadsManager
    {
        get
        {
            return squadsManager;
        }
    }
    #endregion

    #region Round number
    public int RoundsCounter
    {
        get
        {
            return roundsCounter;
        }
    }
    #endregion

    #region Defending
    public bool Defending
    {
        get
        {
            return MissionData.Defending;
        }
    }
    #endregion

    #region Array ids
    /// <summary>
    /// Compares against User.Side, so the answer flips with DeployingDefense.
    /// </summary>
    public bool IsUserTeam(UnitTeam side)
    {
        return side == User.Side;
    }
    #endregion

    #region Units manager
    /// <summary>
    /// Asks the squads manager whether the user side still has a free squad slot.
    /// </summary>
    public bool CanUserAddUnits
    {
        get
        {
            return squadsManager.HasSquadSpace(User.Side);
        }
    }
    #endregion

    #region Max units
    public int MaxUnitsCount
    {
        get
        {
            return RulesManager.MaxSquads;
        }
    }
    #endregion

    #region Available units
    public Calnorex.Commons.Utils.Collections.Bag<int> AvailableArmy
    {
        get
        {
            return availableArmy;
        }
    }
    #endregion

    #region Available spells
    public Calnorex.Commons.Utils.Collections.Bag<int> AvailableSpells
    {
        get
        {
            return availableSpells;
        }
    }
    #endregion

    #region Current state
    public CombatState State
    {
        get
        {
            return state;
        }
        // Every assignment, even of the same value, notifies the HUD through CombatStateChanged.
        private set
        {
            state = value;
            CombatStateChanged();
        }
    }
    #endregion

    #region Combat states
    /// <summary>
    /// None counts as a deploying state, but PreDeploying, which PrepareCombatWorld sets before
    /// loading, does not.
    /// </summary>
    public bool InDeployingStates
    {
        get
        {
            return State == CombatState.None || State == CombatState.Deploying;
        }
    }
    #endregion

    #region Mission data
    public MissionData MissionData
    {
        get;
        private set;
    }
    #endregion

    #region Multiplayer
    public bool MultiplayerCombat
    {
        get
        {
            return MissionData.Multiplayer;
        }
    }
    #endregion

    #region Custom combat
    public CustomCombatDefinition CustomCombatDef
    {
        get
        {
            return MissionData.CustomCombatDef;
        }
    }

    private bool IsCustomCombat
    {
        get
        {
            return MissionData.IsCustomCombat;
        }
    }

    /// <summary>
    /// Parsed as (custom combat that does not use the server) OR (the "combat.ignoreLocks" switch
    /// is enabled). The switch alone is enough for any combat type, and it is looked up from the
    /// context on every read.
    /// </summary>
    private bool IgnoreServer
    {
        get
        {
            return IsCustomCombat && !MissionData.CustomCombatDef.UseServer || Context.Instance.GetObject<Calnorex.Commons.Services.Switches.SwitchService>("switchService").IsEnabled("combat.ignoreLocks");
        }
    }

    /// <summary>
    /// Stock and storage limits are skipped exactly when the server is skipped, so local counts
    /// never drift from the server's view for server-backed fights.
    /// </summary>
    private bool IgnoreStockLimit
    {
        get
        {
            return IgnoreServer;
        }
    }
    #endregion

    #region Defense
    public bool DeployingDefense
    {
        get
        {
            return MissionData.DeployingDefense;
        }
    }

    /// <summary>
    /// Hidden only for custom combats whose definition sets HideHUD. ShouldShowRules follows the
    /// same pattern with HideRules.
    /// </summary>
    private bool ShouldShowHUD
    {
        get
        {
            return !IsCustomCombat || !MissionData.CustomCombatDef.HideHUD;
        }
    }

    public bool ShouldShowRules
    {
        get
        {
            return !IsCustomCombat || !MissionData.CustomCombatDef.HideRules;
        }
    }

    public bool ShouldShowOpponentPlayerInfo
    {
        get
        {
            return MissionData.Multiplayer;
        }
    }

    /// <summary>
    /// After a multiplayer fight or a defense deployment, the arena launcher is offered only once
    /// the arena tutorial is done.
    /// </summary>
    private bool ShowArenaLauncherOnEnd
    {
        get
        {
            return (MissionData.Multiplayer || DeployingDefense) && tutorialFacade.ArenaTutorialCompleted();
        }
    }

    private bool ShowDungeonSelectorOnEnd
    {
        get
        {
            return MissionData.IsDungeon;
        }
    }
    #endregion

    #region Terrain
    public CombatTerrainDefinition Terrain
    {
        get
        {
            return TerrainManager.TerrainDefinition;
        }
    }

    public CombatTerrainManager TerrainManager
    {
        get;
        private set;
    }
    #endregion

    #region Skills
    public CombatSkillsManager SkillsManager
    {
        get;
        private set;
    }
    #endregion

    #region Combat resolver
    public CombatAttackResolver AttackResolver
    {
        get;
        private set;
    }

    public CombatSpellResolver SpellResolver
    {
        get;
        private set;
    }
    #endregion

    #region Rules manager
    public CombatRulesManager RulesManager
    {
        get;
        private set;
    }
    #endregion

    #region Players
    public CombatPlayer Attacker
    {
        get;
        private set;
    }

    public CombatPlayer Defender
    {
        get;
        private set;
    }

    /// <summary>
    /// Both resolve through userSide. For example, when deploying a defense the user is Defender
    /// and the opponent is Attacker.
    /// </summary>
    public CombatPlayer User
    {
        get
        {
            return (userSide == UnitTeam.Attacker) ? Attacker : Defender;
        }
    }

    public CombatPlayer Opponent
    {
        get
        {
            return (userSide == UnitTeam.Attacker) ? Defender : Attacker;
        }
    }
    #endregion

    #region Weather
    public CombatWeather Weather
    {
        get;
        private set;
    }
    #endregion

    #region Spells
    public Spell SelectedSpell
    {
        get;
        private set;
    }
    #endregion

    #region Indicators
    public bool CanSelectCombatAction
    {
        get;
        private set;
    }

    public bool UsedProtectionAmulet
    {
        get
        {
            return usedProtectionAmulet;
        }
    }
    #endregion

    #region Pauses
    public bool CombatPaused
    {
        get;
        private set;
    }

    /// <summary>
    /// True while the pause popup is open or CombatPaused is set. The setter only writes
    /// CombatPaused, so a pause caused by the popup ends only when the popup closes.
    /// </summary>
    public bool Paused
    {
        get
        {
            return (pausePopup != null || CombatPaused);
        }
        set
        {
            CombatPaused = value;
        }
    }

    /// <summary>
    /// Compares the current speed with the base speed, so it is true exactly while the 4x toggle is
    /// active. If the base speed is itself 4, it is never true.
    /// </summary>
    public bool IsCombatAccelerated
    {
        get
        {
            return (combatSpeed != initialCombatSpeed);
        }
    }
    #endregion

    #region World switch
    /// <summary>
    /// Set in PrepareCombatWorld and cleared by WorldTransitionEnded. PresentCombat will not enter
    /// deployment until the world switch has finished.
    /// </summary>
    public bool EnteringCombat
    {
        get;
        private set;
    }
    #endregion

    #region Hero and characters manage
    public bool IsHero(Unit unit)
    {
        return IsHero(unit.Definition.Code);
    }

    public bool IsHero(int unitCode)
    {
        return unitFacade.IsHero(unitCode);
    }

    /// <summary>
    /// Linear search of Units for the hero definition code on the user side. It counts dead hero
    /// units that are still in the list.
    /// </summary>
    public bool UserHasShogunDeployed
    {
        get
        {
            return HasUnit(unitSettings.ShogunDefinition.Code, User.Side);
        }
    }

    public Calnorex.Game.Models.Units.Unit UserShogun
    {
        get;
        private set;
    }
    #endregion

    #region Voiceover

    public CombatVoiceover Voiceover
    {
        get;
        private set;
    }
    #endregion

    #region Resurrections
    /// <summary>
    /// Disabled in multiplayer and until the initial tutorial is completed.
    /// </summary>
    public bool ResurrectionsEnabled
    {
        get
        {
            return !MissionData.Multiplayer && tutorialFacade.InitialTutorialCompleted();
        }
    }
    #endregion

    #region Init
    /// <summary>
    /// Adds the terrain, skills and resolver components to this same GameObject once, so they
    /// already exist when PrepareCombatWorld configures the terrain for each combat.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        TerrainManager = gameObject.AddComponent<CombatTerrainManager>();
        SkillsManager = gameObject.AddComponent<CombatSkillsManager>();

        AttackResolver = gameObject.AddComponent<CombatAttackResolver>();
        SpellResolver = gameObject.AddComponent<CombatSpellResolver>();
    }
    #endregion

    #region Prepare combat
    /// <summary>
    /// Prepares the scene for a new combat. MissionData is stored first because DeployingDefense,
    /// PrepareMissionInfo and the stock queries below read it. Services, speeds, players and fresh
    /// per-combat collections are set up, leftovers from a previous combat on this component are
    /// cleared, then the terrain and both teams are loaded in order. The presentation is started
    /// but not awaited, so this coroutine ends once the units are loaded.
    /// </summary>
    public System.Collections.IEnumerator PrepareCombatWorld(MissionData missionData)
    {
        MissionData = missionData;

        i18n = Context.Instance.GetObject<I18n>("i18n");
        ItemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
        taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
        taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
        SoundManager = Context.Instance.GetObject<SoundManager>("soundManager");
        combatFacade = Context.Instance.GetObject<CombatFacade>("combatFacade");
        arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
        userStatsFacade = Context.Instance.GetObject<GameUserStatsFacade>("userStatsFacade");
        mapFacade = Context.Instance.GetObject<MapFacade>("mapFacade");
        worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
        HeroFacade = Context.Instance.GetObject<Calnorex.Game.Facades.Heroes.HeroFacade>("heroFacade");
        unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
        tutorialCombatReporter = Context.Instance.GetObject<TutorialCombatReporter>("tutorialCombatReporter");
        CombatRandomService = Context.Instance.GetObject<RandomService>("combatRandomService");
        lockFacade = Context.Instance.GetObject<GameLockFacade>("lockFacade");
        tutorialFacade = Context.Instance.GetObject<TutorialFacade>();
        applicationManager = Context.Instance.GetObject<ApplicationManager>("applicationManager");
        dungeonsFacade = Context.Instance.GetObject<DungeonsFacade>("dungeonsFacade");
        fightModeFacade = Context.Instance.GetObject<FightModeFacade>("fightModeFacade");

        viewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
        teamSettings = SettingsModel.Instance.GetSettings<TeamSettings>();
        unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
        viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        combatViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
        combatTerrainsViewSettings = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();
        assetsSettings = SettingsModel.Instance.GetSettings<AssetsSettings>();

        // Missing property means DEFAULT_COMBAT_SPEED (1). A property value of 2 would make every
        // reset go to 2x.
        float? gameSpeed = LocalProperties.GetFloatProperty("game.defaultSpeed");

        initialCombatSpeed = gameSpeed == null ? DEFAULT_COMBAT_SPEED : gameSpeed.Value;
        initialAutoCombat = false;

        // Test fight mode uses its own seed reset, a default speed of 10 and autocombat on by
        // default. ExitCombat later shuts the application down in this mode.
        if (fightModeFacade.IsModeEnabled())
        {
            isTestFightMode = true;
            fightModeFacade.ResetSeed();
            initialCombatSpeed = fightModeFacade.FightSpeed == null ? 10f : fightModeFacade.FightSpeed.Value;
            initialAutoCombat = fightModeFacade.AutoCombat == null ? true : fightModeFacade.AutoCombat.Value;
        }

        // Removed again in ExitCombat, DisableWorld and Removing, so a resume during a later world
        // does not open this combat's pause popup.
        applicationManager.applicationResumed += OnApplicationResumed;
        EnteringCombat = true;
        // The handler unsubscribes itself, so it fires once per preparation.
        worldSwitcher.worldChanged += WorldTransitionEnded;

        // The user defends only when deploying a defense. The user's side always gets Team.Blue
        // and the other side Team.Red.
        userSide = DeployingDefense ? UnitTeam.Defender : UnitTeam.Attacker;

        Attacker = new CombatPlayer(UnitTeam.Attacker, userSide == UnitTeam.Attacker ? Team.Blue : Team.Red);
        Defender = new CombatPlayer(UnitTeam.Defender, userSide == UnitTeam.Defender ? Team.Blue : Team.Red);
        Attacker.Opponent = Defender;
        Defender.Opponent = Attacker;

        CombatPaused = false;
        // Assigned directly rather than through SetAutoCombat, so no squad targets are cleared
        // here.
        AutoCombat = initialAutoCombat;

        finishCommandSent = false;
        missionRewards = null;
        destroyDungeonRewards = null;

        PrepareMissionInfo();

        // Clears squads left from an earlier combat before the manager is replaced below. On the
        // first preparation squadsManager is still null.
        if (squadsManager != null)
        {
            squadsManager.ClearAllSquads();
        }

        ClearItemsRoot();
        ClearCinematics();
        ResetChests();
        RemoveWeather();

        ConfigureCamera();

        // A mission code selects the mission-specific unit stock. Without one, as in arena fights,
        // the general stock is used.
        availableArmy = missionData.MissionCode == null ? combatFacade.GetAvailableUnits() : combatFacade.GetAvailableUnits(missionData.MissionCode.Value);
        availableSpells = combatFacade.GetAvailableSpells();

        userWon = false;
        combatCompleted = false;
        selectedAttacker = null;

        SelectedSpell = null;
        castingSpell = null;

        Units = new List<Unit>();

        squadsManager = new SquadsManager(this);

        combatTracking = new CombatTracking(this);

        roundsCounter = 0;
        turnsCounter = 0;

        usedProtectionAmulet = false;
        usedSpells = new Bag<int>();

        collectedRewardsIds = new List<int>();
        collectedShogunXPIds = new List<int>();

        combatEvents = new List<ICombatEvent>();

        mustShowVideo = false;
        shogunLeveledUp = false;

        InitCombatVoiceover();
        InitTimeScale();

        // Reset before the State assignment below, because the State setter immediately notifies
        // the HUD.
        HUDController.ResetForNewCombat();

        State = CombatState.PreDeploying;

        // Read once here. From this point only SubstractUserUnitsStock and AddUserUnitsStock
        // change the used count.
        storageFullCapacity = ItemFacade.GetStorageFullCapacity(UNITS_STORAGE_NAME);
        storageUsedCapacity = ItemFacade.GetStorageUsedCapacity(UNITS_STORAGE_NAME);

        // Needs availableArmy from above, and has to run before LoadCombatUnits because that
        // creates units from the team definitions set here.
        PrepareCombatUnits();

        // Terrain configuration and unit loading are awaited in this order, so the rooms exist
        // before squads are placed.
        yield return StartCoroutine(TerrainManager.Configure(MissionData));

        yield return StartCoroutine(LoadCombatUnits());

        StartCoroutine(PresentCombat());
    }

    /// <summary>
    /// In a defense deployment the hero is added to stock when it is missing, so it can always be
    /// deployed. With IgnoreStockLimit on, AddUserUnitsStock does nothing and the hero is not
    /// added.
    /// </summary>
    private void PrepareCombatUnits()
    {
        if (DeployingDefense && !availableArmy.Keys.Contains(unitSettings.ShogunDefinition.Code))
        {
            AddUserUnitsStock(unitSettings.ShogunDefinition.Code);
        }

        User.SetTeam(teamSettings.GetUserTeamDef(MissionData));
        Opponent.SetTeam(teamSettings.GetOpponentTeamDef(MissionData));
    }

    /// <summary>
    /// Runs the user and opponent unit creation tasks and polls once per frame until both finish.
    /// The rules manager is built next because GetMissionFXsToPool reads the Weather it creates.
    /// Effects are preloaded, and linked views are wired once all units exist.
    /// </summary>
    private System.Collections.IEnumerator LoadCombatUnits()
    {
        Calnorex.Commons.Loading.LoadingTaskContainer unitsLoader = new GameLoadingTaskContainer(null);

        unitsLoader.AddTask("createUserUnits", new GameCreateCombatUnitsTask(User.Side, User.TeamColor, DeployingDefense));
        unitsLoader.AddTask("createOpponentUnits", new GameCreateCombatUnitsTask(Opponent.Side, Opponent.TeamColor, true));

        unitsLoader.Start();

        while (!unitsLoader.Completed)
        {
            yield return null;
        }

        InitRulesManager();

        yield return StartCoroutine(PrefabsPoolManager.Instance.PreloadPrefabsList("Combat", GetMissionFXsToPool()));

        UpdateLinkedViewUnits();
    }

    /// <summary>
    /// Optional hero presentation runs first without destroying the world. UpdateUserShogun
    /// afterwards rebuilds the hero squad if its look or equipment changed during the cinematic.
    /// </summary>
    private System.Collections.IEnumerator PresentCombat()
    {
        //Cinematic
        if (IsCustomCombat && CustomCombatDef.PresentHero)
        {
            CinematicInfo heroPresentationInfo = new CinematicInfo("GamePrefabs/Cinematics/HeroPresentation");
            heroPresentationInfo.FadeOut = false;
            heroPresentationInfo.SkipEnabled = false;
            yield return StartCoroutine(ShowCinematic("HeroPresentationAndCustomization", heroPresentationInfo, false));

            UpdateUserShogun();
        }

        // Squad overlays stay hidden while the camera presents the battlefield and are shown again
        // once deployment starts.
        squadsManager.SetHealthBalloonVisible(false);
        squadsManager.SetDeployedSpotVisible(false);

        //Set default presentation
        string taskName = combatTerrainsViewSettings.TerrainsDefinition.NoPresentationTask;

        //Set specific presentation for terrain
        if (Terrain.PresentBattlefield == null || Terrain.PresentBattlefield.Value)
        {
            if (MissionData.PresentBattlefield)
            {
                taskName = !string.IsNullOrEmpty(Terrain.PresentBattlefieldTask) ? Terrain.PresentBattlefieldTask : combatTerrainsViewSettings.TerrainsDefinition.DefaultPresentBattlefieldTask;
            }
        }

        //Set center node
        string centerNodeName = !string.IsNullOrEmpty(Terrain.CenterNode) ? Terrain.CenterNode : combatTerrainsViewSettings.NodesDefinition.GetRandomDefaultCenter();

        // The center node is the terrain's configured node, or a random default center when the
        // terrain names none.
        TaskStatus presentBattlefieldTask = taskConfiguredManager.Execute(taskName, new CombatPresentationTaskFlow(cameraController, TerrainManager.CurrentRoom.TerrainGO, centerNodeName), "Combat");

        while (!presentBattlefieldTask.Completed)
        {
            yield return null;
        }

        // Deployment must not begin until the world switch has finished, even when the
        // presentation task ends earlier.
        while (EnteringCombat)
        {
            yield return null;
        }

        State = CombatState.Deploying;

        SetHUDInitialInfo();
        squadsManager.SetHealthBalloonVisible(true);
        squadsManager.SetDeployedSpotVisible(true);

        // With SkipDeploy the fight starts right away. Otherwise a custom combat shows the HUD
        // here, before the tutorial is notified.
        if (IsCustomCombat)
        {
            if (MissionData.CustomCombatDef.SkipDeploy)
            {
                StartFight();
            }
            else if (ShouldShowHUD)
            {
                HUDController.Show();
            }
        }

        //Call tutorial
        tutorialCombatReporter.CombatPresentationEnded(MissionData);

        while (Paused)
        {
            yield return null;
        }
        // The HUD is shown again after any pause ends, except when deployment was skipped, since
        // StartFight manages the HUD in that case.
        if (ShouldShowHUD)
        {
            if (!IsCustomCombat || !MissionData.CustomCombatDef.SkipDeploy)
            {
                HUDController.Show();
            }
        }
    }
    #endregion

    #region Music
    /// <summary>
    /// Started from WorldTransitionEnded, so music begins once the combat world is in place.
    /// </summary>
    private void PlayCombatMusic()
    {
        TerrainManager.PlayTerritoryMusic();
        TerrainManager.PlayTerritoryAmbienceSound();
    }
    #endregion

    #region Voiceover
    private void InitCombatVoiceover()
    {
        Voiceover = new CombatVoiceover(this);
    }
    #endregion

    #region Time Scale
    private void InitTimeScale()
    {
        ResetCombatSpeed();
    }

    private void EndTimeScale()
    {
        ResetCombatSpeed();
    }

    /// <summary>
    /// Sets both the stored speed and Unity's global time scale back to the base speed, ending any
    /// 4x acceleration.
    /// </summary>
    public void ResetCombatSpeed()
    {
        combatSpeed = initialCombatSpeed;
        SetCombatSpeed(combatSpeed);
    }

    /// <summary>
    /// Time.timeScale is global, so it also scales Time.deltaTime and WaitForSeconds in every
    /// coroutine here, for example the resurrection timeout and the 0.1 second end wait.
    /// </summary>
    private void SetCombatSpeed(float timeScale)
    {
        HUDController.UpdateCombatSpeed();
        Time.timeScale = timeScale;
    }

    /// <summary>
    /// Toggles between the base speed and 4. With a base of 1 the sequence is 1, 4, 1. In test mode
    /// it is 10, 4, 10. When the base speed is 4, the first branch always matches and the speed
    /// stays 4.
    /// </summary>
    public void ChangeCombatSpeed()
    {
        if (combatSpeed == initialCombatSpeed)
        {
            combatSpeed = 4f;
        }
        else if (combatSpeed == 4f)
        {
            combatSpeed = initialCombatSpeed;
        }

        SetCombatSpeed(combatSpeed);
    }
    #endregion

    #region Round and wave messages
    /// <summary>
    /// Dungeons say "NextRoom" and other missions "NextWave". WaveIdx is zero-based, so after the
    /// first replacement WaveIdx 1 is shown as wave 2 of WavesCount.
    /// </summary>
    private CombatMessagePopup ShowNextWaveMessage()
    {
        if (MissionData.IsDungeon)
        {
            Voiceover.NextRoomMessage();
        }
        else
        {
            Voiceover.NextWaveMessage();
        }
        CombatMessagePopup popup = popupManager.Create<CombatMessagePopup>("Combat/CombatMessagePopup");
        popup.MessageId = !MissionData.IsDungeon ? "NextWave" : "NextRoom";
        popup.SetReplaceValue("currentWaves", Opponent.WaveIdx + 1);
        popup.SetReplaceValue("maxWaves", RulesManager.WavesCount);
        popupManager.Show(popup);

        return popup;
    }
    #endregion

    #region Combat world
    private void WorldTransitionEnded(object sender, WorldChangedEventArgs e)
    {
        EnteringCombat = false;
        worldSwitcher.worldChanged -= WorldTransitionEnded;

        PlayCombatMusic();
    }

    /// <summary>
    /// Unit controllers and other combat objects are parented here, so destroying every child
    /// clears them all. Iterating from the last child avoids skipping entries while children are
    /// removed.
    /// </summary>
    private void ClearItemsRoot()
    {
        Transform itemsRootGO = ItemsRootController.Instance.transform;

        for (int i = itemsRootGO.childCount - 1; i >= 0; i--)
        {
            Destroy(itemsRootGO.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Each chest is removed from the list before its own Remove is called. The list is then
    /// replaced by a fresh empty one either way.
    /// </summary>
    private void ResetChests()
    {
        if (rewardChests != null && rewardChests.Count > 0)
        {
            for (int i = rewardChests.Count - 1; i >= 0; i--)
            {
                SquadRewardChestController chest = rewardChests[i];
                rewardChests.Remove(chest);
                chest.Remove();
            }
        }

        rewardChests = new List<SquadRewardChestController>();
    }
    #endregion

    #region Mission info
    /// <summary>
    /// Compares the mission type string with enum names to set the terrain flags, then looks for a
    /// unit that winning this mission unlocks or levels up, so its presentation can play after
    /// victory.
    /// </summary>
    private void PrepareMissionInfo()
    {
        castleCombat = MissionData.MissionType == MissionViewDefinition.MissionViewType.castle.ToString();
        towerCombat = MissionData.MissionType == MissionViewDefinition.MissionViewType.tower.ToString();
        producerCombat = MissionData.MissionType == MissionViewDefinition.MissionViewType.producer.ToString();
        userOwnsCastleTower = (castleCombat || towerCombat) && Defending;
        unitToPresentCode = null;

        //Searching for unit to present
        if (MissionData.MissionCode != null)
        {
            if (MissionData.MissionType == MissionViewDefinition.MissionViewType.levelUp.ToString() || MissionData.MissionType == MissionViewDefinition.MissionViewType.reward.ToString())
            {
                // Unlock rewards take priority. Only the first unlock is considered, and it is
                // skipped when the player already has it unlocked early.
                List<UnlockTradeValue> unlocks = mapFacade.GetConquerRewards<UnlockTradeValue>(MissionData.MissionCode.Value);

                //A-tech side
                if (unlocks.Count > 0)
                {
                    if (!lockFacade.HasEarlyUnlock(unlocks[0].LockId))
                    {
                        unitToPresentCode = unlocks[0].LockId;
                        unitToPresentLevel = 1;
                    }
                }
                else
                {
                    //B-tech side
                    List<CounterTradeValue> counters = mapFacade.GetConquerRewards<CounterTradeValue>(MissionData.MissionCode.Value);

                    // Without unlocks, every counter reward that is a leveler overwrites the
                    // choice, so the last leveler in the list wins. Its unit is then presented at
                    // the next level it will reach.
                    if (counters != null && counters.Count > 0)
                    {
                        foreach (CounterTradeValue reward in counters)
                        {
                            if (unitFacade.IsLeveler(reward.Code))
                            {
                                unitToPresentCode = unitFacade.GetUnitByLeveler(reward.Code);
                                unitToPresentLevel = unitFacade.GetNextUnitLevel(unitToPresentCode.Value);
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Camera
    /// <summary>
    /// Destroys any previous camera, loads a new one from the prefab and hands it to the current
    /// world. The cast requires the world switcher's current world to be a CombatWorld.
    /// </summary>
    private void ConfigureCamera()
    {
        //Remove old camera
        RemoveCamera();

        //Add camera
        cameraController = UnityUtils.LoadPrefab("GamePrefabs/Combat/CombatCamera").GetComponent<CombatCameraController>();
        ((CombatWorld)worldSwitcher.CurrentWorld).SetCamera(cameraController);
    }

    private void RemoveCamera()
    {
        if (cameraController != null)
        {
            Destroy(cameraController.gameObject);
            cameraController = null;
        }
    }

    /// <summary>
    /// Wires multi-part units after squads are created, both after the initial load and after each
    /// wave replacement. Main parts refresh their child parts, and each linked view is connected to
    /// the first unit of every listed link code on the same team that also has a linked view.
    /// </summary>
    private void UpdateLinkedViewUnits()
    {
        //Teams
        foreach (Calnorex.Game.Models.Units.Unit unit in Units)
        {
            //Linked Actors
            if (unit.Definition.ViewDefinition.LinkDefinition != null)
            {
                //Main part
                if (unit.squad.UnitController is CombatYammaFinalFormPartController)
                {
                    CombatYammaFinalFormPartController unitController = unit.squad.UnitController as CombatYammaFinalFormPartController;
                    if (unitController.IsMain)
                    {
                        ((CombatYammaFinalFormPartController)unit.squad.UnitController).UpdateChildParts();
                    }
                }

                //Visual links
                if (unit.squad.UnitController.viewController is LinkedActorViewController)
                {
                    foreach (int linkCode in unit.Definition.ViewDefinition.LinkDefinition.LinkedUnits)
                    {
                        Calnorex.Game.Models.Units.Unit otherLinkedUnit = GetUnit(linkCode, unit.Team);
                        if (otherLinkedUnit != null && otherLinkedUnit.squad.UnitController.viewController is LinkedActorViewController)
                        {
                            ((LinkedActorViewController)unit.squad.UnitController.viewController).AddLinkedActorView((LinkedActorViewController)otherLinkedUnit.squad.UnitController.viewController);
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Protection Amulet
    public void ActivateProtectionAmulet()
    {
        usedProtectionAmulet = true;

        SoundManager.PlaySound("YourUnitsAreProtected");
    }
    #endregion

    #region Players
    public CombatPlayer GetPlayer(UnitTeam side)
    {
        return (side == UnitTeam.Attacker) ? Attacker : Defender;
    }
    #endregion

    #region Rules
    /// <summary>
    /// Builds a new rules manager from the "default" rule set, the mission and the opponent team's
    /// wave count. Old weather is removed before any new weather is created, so only one weather
    /// exists at a time.
    /// </summary>
    private void InitRulesManager()
    {
        CombatRulesSettings combatRulesSettings = SettingsModel.Instance.GetSettings<CombatRulesSettings>();
        RulesManager = new CombatRulesManager();

        RulesManager.Init(combatRulesSettings.GetCombatRules("default"), MissionData, Opponent.Team.WavesCount);

        RemoveWeather();

        if (RulesManager.HasWeather)
        {
            Weather = RulesManager.GetWeather();
        }
    }

    private void RemoveWeather()
    {
        if (Weather != null)
        {
            Weather.Remove();
            Weather = null;
        }
    }
    #endregion

    #region Miss
    /// <summary>
    /// A chance of 100 or more succeeds without drawing a random value, so the random sequence is
    /// not advanced. Otherwise a chance of 30 succeeds when the draw from Between(0, 100) is below
    /// 30.
    /// </summary>
    public bool TestPercentage(float chance)
    {
        return chance >= 100 || CombatRandomService.Between(0, 100) < chance;
    }
    #endregion

    #region Start Fight
    private void SetupUserArmy()
    {
        userArmy = GetUserArmy();
    }

    /// <summary>
    /// Registers every user unit in a fresh army and overwrites each unit's Id with the id assigned
    /// there. Those ids are what the survivor and kill lists sent to the server refer to.
    /// </summary>
    private Calnorex.Game.Models.Armies.UserArmy GetUserArmy()
    {
        //Build the user army to get unit ids, used to get killed units when a mission is finished/abandoned
        UserArmy army = new UserArmy();

        foreach (Calnorex.Game.Models.Units.Unit unit in User.Units)
        {
            unit.Id = army.AddUnit(unit.Definition.Code).Id;
        }

        return army;
    }

    public void StartFight()
    {
        StartCoroutine(StartingFight());
    }

    /// <summary>
    /// Runs the pre-fight sequence in order. It builds the army before the start command that sends
    /// it, seeds the random service before any roll, waits for the versus popup, draws the starting
    /// side and shows the optional coin flip. It then installs both AIs, records the hero's
    /// starting XP and runs the combat loop.
    /// </summary>
    private System.Collections.IEnumerator StartingFight()
    {
        HUDController.Hide();
        RemoveCharPopups();

        //Get the army
        SetupUserArmy();

        //Hide stuffs
        squadsManager.SetDeployedSpotVisible(false);
        foreach (Calnorex.Game.Models.Units.Unit unit in Units)
        {
            unit.squad.View.HealthBalloon.CategoryVisible = false;
        }

        //Set seed in managers
        combatSeed = MissionData.GetCombatSeed();

        // A fixed seed generator makes the combat random service produce a sequence determined by
        // the mission's seed.
        Calnorex.Commons.Services.Randoms.FixedSeedGenerator seedGenerator = new FixedSeedGenerator(combatSeed);

        CombatRandomService.SeedGenerator = seedGenerator;
        CombatRandomService.GenerateSeed();

        State = CombatState.PreFighting;

        SendStartMissionCommand();

        //Start popup: Vs
        CombatStartPopup combatStartPopup = popupManager.Create<CombatStartPopup>("Combat/CombatStartPopup");
        combatStartPopup.SetCombatManager(this);
        popupManager.Show(combatStartPopup);

        while (!combatStartPopup.Closed)
        {
            yield return null;
        }

        //Select starting side
        int turnValue = CombatRandomService.Between(1, 100);
        bool userStartsCombat = turnValue <= MissionData.UserStartChance;

        UnitTeam startingSide = userStartsCombat ? User.Side : Opponent.Side;

        currentRoundStartedAttacker = startingSide == UnitTeam.Attacker;

        //Coinflip popup
        if (!MissionData.SkipCoinFlip)
        {
            Team startingColor = userStartsCombat ? User.TeamColor : Opponent.TeamColor;
            CoinFlipPopup coinPopup = CoinFlipPopup.Create(startingColor);
            popupManager.Show(coinPopup);

            while (!coinPopup.Closed)
            {
                yield return null;
            }
        }

        PlayingUserTurn = false;
        State = CombatState.Fighting;

        // The user AI gets a random chance of 0 and the opponent AI uses the mission's value.
        // Custom combats may name different AI types for either side.
        User.SetAI(CombatPlayerAI.Create(this, User.Side, !IsCustomCombat ? "CombatPlayerAI" : CustomCombatDef.UserAI, 0));
        Opponent.SetAI(CombatPlayerAI.Create(this, Opponent.Side, !IsCustomCombat ? "CombatPlayerAI" : CustomCombatDef.OpponentAI, MissionData.OpponentAIRandomChance));

        tutorialCombatReporter.CombatStarted();

        if (ShouldShowHUD)
        {
            HUDController.Show();
        }

        // Null when the user did not deploy the hero, in which case no hero XP is tracked.
        UserShogun = GetUnit(unitSettings.ShogunDefinition.Code, User.Side);

        if (UserShogun != null)
        {
            startingShogunLevel = HeroFacade.GetCurrentLevel();
            shogunLevel = startingShogunLevel;
            shogunXP = HeroFacade.GetCurrentTotalXp();
        }

        yield return StartCoroutine(CombatingCoroutine());
    }

    /// <summary>
    /// Picks the assets worth preloading for the opponent's waves and weather. For each unit code
    /// it keeps the highest level across all waves. For example, code 7 at levels 2 and 5 keeps 5,
    /// so a level 3 asset for code 7 is pooled and a level 6 one is not. Equipment and weather
    /// assets match by code, and assets without an item code are always included.
    /// </summary>
    private List<AssetDefinition> GetMissionFXsToPool()
    {
        Dictionary<int, int> unitLevels = new Dictionary<int, int>();
        ICollection<int> equipmentCodes = new HashSet<int>();

        foreach (TeamWaveDefinition teamWaves in Opponent.Team.Waves.Values)
        {
            foreach (TeamUnitDefinition unitDef in teamWaves.Units)
            {
                unitLevels[unitDef.Code] = unitLevels.ContainsKey(unitDef.Code) ? Math.Max(unitLevels[unitDef.Code], unitDef.Level) : unitDef.Level;

                if (unitDef.HasEquipment)
                {
                    foreach (int equipmentCode in unitDef.Equipments)
                    {
                        equipmentCodes.Add(equipmentCode);
                    }
                }
            }
        }

        List<AssetDefinition> poolDefinition = new List<AssetDefinition>();

        foreach (AssetDefinition asset in assetsSettings.AssetDefinitions)
        {
            if (asset.ItemCode != null)
            {
                if (unitLevels.ContainsKey(asset.ItemCode.Value))
                {
                    if (asset.Level == null || asset.Level.Value <= unitLevels[asset.ItemCode.Value])
                    {
                        poolDefinition.Add(asset);
                    }
                }
                else
                {
                    if (equipmentCodes.Contains(asset.ItemCode.Value) || (Weather != null && asset.ItemCode.Value == Weather.Definition.Code))
                    {
                        poolDefinition.Add(asset);
                    }
                }
            }
            else
            {
                poolDefinition.Add(asset);
            }
        }

        return poolDefinition;
    }

    /// <summary>
    /// Same level rule as the mission list, applied to the user's deployed units, their equipment
    /// and the available spells. Assets without an item code are left out here, since the mission
    /// list already pooled them.
    /// </summary>
    private List<AssetDefinition> GetUserFXsToPool()
    {
        Dictionary<int, int> unitLevels = new Dictionary<int, int>();
        ICollection<int> equipmentCodes = new HashSet<int>();

        foreach (Calnorex.Game.Models.Units.Unit unit in User.Units)
        {
            unitLevels[unit.Definition.Code] = unitLevels.ContainsKey(unit.Definition.Code) ? Math.Max(unitLevels[unit.Definition.Code], unit.Level) : unit.Level;

            if (unit.HasEquipment)
            {
                foreach (Equipment equip in unit.Equipments)
                {
                    equipmentCodes.Add(equip.Definition.Code);
                }
            }
        }

        List<int> spellCodes = GetAvailableSpellCodes();

        List<AssetDefinition> poolDefinition = new List<AssetDefinition>();

        foreach (AssetDefinition asset in assetsSettings.AssetDefinitions)
        {
            if (asset.ItemCode != null)
            {
                if (unitLevels.ContainsKey(asset.ItemCode.Value))
                {
                    if (asset.Level == null || asset.Level.Value <= unitLevels[asset.ItemCode.Value])
                    {
                        poolDefinition.Add(asset);
                    }
                }
                else
                {
                    if (equipmentCodes.Contains(asset.ItemCode.Value) || spellCodes.Contains(asset.ItemCode.Value))
                    {
                        poolDefinition.Add(asset);
                    }
                }
            }
        }

        return poolDefinition;
    }

    /// <summary>
    /// Unlocked spells first, then any stocked spell code not already listed, with no duplicates.
    /// </summary>
    public List<int> GetAvailableSpellCodes()
    {
        List<int> spellCodes = combatFacade.GetUnlockedSpells();

        foreach (int spellCode in availableSpells.Keys)
        {
            if (!spellCodes.Contains(spellCode))
            {
                spellCodes.Add(spellCode);
            }
        }

        return spellCodes;
    }

    /// <summary>
    /// Wave counters are set up only when there is more than one wave. The rule id always comes
    /// from the rules manager's constraint.
    /// </summary>
    private void SetHUDInitialInfo()
    {
        HUDController.SetMaxUnits(MaxUnitsCount);
        HUDController.SetCurrentUnits(User.Units.Count);

        UpdateUnitsDeployedInfo();
        HUDController.UpdateDeployBtnsAvailable();
        HUDController.UpdateCombatType();

        if (MissionData.Multiplayer)
        {
            HUDController.SetMultiplayerInfo(MissionData.OpponentPlayer);
        }

        if (RulesManager.WavesCount > 1)
        {
            HUDController.RulesInfo.SetMaxWaves(RulesManager.WavesCount);
            HUDController.RulesInfo.SetNewWave(0);
        }

        HUDController.RulesInfo.SetRuleInfo(RulesManager.Constraint.GetRuleId());
    }

    /// <summary>
    /// WaveIdx is zero-based. With 3 waves and WaveIdx 0, two waves remain.
    /// </summary>
    public int GetWavesLeft(UnitTeam side)
    {
        CombatPlayer player = GetPlayer(side);
        return player.Team.WavesCount - (player.WaveIdx + 1);
    }

    public bool LastWave
    {
        get
        {
            return !Attacker.HasNextWave() && !Defender.HasNextWave();
        }
    }
    #endregion

    #region Wave completed
    public bool IsWaveOrCombatCompleted()
    {
        return IsWaveCompleted() || IsCombatCompleted();
    }

    /// <summary>
    /// A wave ends as soon as either side has no living units, whichever side that is.
    /// </summary>
    public bool IsWaveCompleted()
    {
        return Defender.GetLivingUnits().Count == 0 || Attacker.GetLivingUnits().Count == 0;
    }
    #endregion

    #region Combat completed
    /// <summary>
    /// Never complete during Deploying or PreFighting. Once a win or lose condition holds, the
    /// result is latched in combatCompleted and later calls return true without asking the rules
    /// again.
    /// </summary>
    public bool IsCombatCompleted()
    {
        if (State == CombatState.Deploying || State == CombatState.PreFighting)
        {
            return false;
        }

        if (combatCompleted)
        {
            return true;
        }

        if (RulesManager.TestWinConditions())
        {
            combatCompleted = true;
            return true;
        }

        if (RulesManager.TestLoseConditions())
        {
            combatCompleted = true;
            return true;
        }

        return false;
    }
    #endregion

    #region Find units
    public bool HasUnit(int unitCode, UnitTeam side)
    {
        return GetUnit(unitCode, side) != null;
    }

    /// <summary>
    /// Returns the first match in deployment order, or null. Dead units that are still in Units
    /// also match.
    /// </summary>
    private Calnorex.Game.Models.Units.Unit GetUnit(int unitCode, UnitTeam side)
    {
        foreach (Calnorex.Game.Models.Units.Unit unit in Units)
        {
            if (unit.Definition.Code == unitCode && unit.Team == side)
            {
                return unit;
            }
        }

        return null;
    }
    #endregion

    #region Combat ended
    private void StopCombatMusic()
    {
        SoundManager.StopMusic(true);
        TerrainManager.StopTerritoryAmbienceSound();
    }

    /// <summary>
    /// Runs the end-of-combat flow in this order: hide overlays, decide the winner, compute or
    /// fetch rewards, wait for chests, show dungeon rewards, wait out pauses, grant XP for battles
    /// that were skipped, play the cinematics, show results, show the wheel and the dungeon
    /// completion, then exit.
    /// </summary>
    private System.Collections.IEnumerator FinishingCombat()
    {
        State = CombatState.Finishing;
        HUDController.Hide();
        CloseSquadInfo();

        foreach (CombatSquad squad in squadsManager.Squads)
        {
            squad.View.RemoveSpot();
            squad.View.RemoveHealthBalloon();
        }

        userWon = RulesManager.TestWinConditions();

        TerrainManager.PlayTerritoryEndAudio(userWon);
        // Speed is reset before the waits below, so they run at the base speed.
        EndTimeScale();

        // A dungeon win sends the finish command here so the real rewards can be shown, which also
        // marks it as sent for ExitCombat. Other mission wins get their rewards from the map
        // facade without contacting the server.
        if (userWon && MissionData.MissionCode != null)
        {
            if (MissionData.IsDungeon)
            {
                dungeonCompletionReward = dungeonsFacade.GetMissionReward(MissionData.MissionCode.Value);
                missionRewards = SendFinishMissionCommand(false);
            }
            else
            {
                missionRewards = mapFacade.GetCombatRewardInfos(MissionData.MissionCode.Value, GetCombatEndResult());
            }
        }

        yield return StartCoroutine(WaitForChestsToDisappear());

        if (userWon && MissionData.IsDungeon)
        {
            yield return StartCoroutine(ShowDungeonEndRewards());
        }

        //Call tutorial
        tutorialCombatReporter.CombatEnded(userWon);

        yield return new WaitForSeconds(0.1f);

        while (Paused)
        {
            yield return null;
        }

        if (destroyDungeonRewards != null)
        {
            destroyDungeonRewards.Flag = true;
        }

        // When rules skip the battle but the user's hero was deployed, the hero is credited with
        // the opponent team's full XP reward for that hero.
        if (Calnorex.Game.Combat.Rule.CombatRulesManager.IgnoreBattle && UserHasShogunDeployed)
        {
            if (!IsCustomCombat || !CustomCombatDef.HideHeroXP)
            {
                shogunXP += Opponent.Team.GetTotalXPReward(UserShogun);
                CheckShogunLevelUp();
            }
        }

        yield return StartCoroutine(ShowCombatEndCinematic());

        yield return StartCoroutine(ShowMultiplayerCategoryChangedCinematic());

        if (!MissionData.SkipResults)
        {
            yield return StartCoroutine(ShowCombatResultPopup());

            yield return StartCoroutine(ShowShogunLevelUpCinematic());
        }

        yield return StartCoroutine(ShowWheelOfFortune());

        yield return StartCoroutine(ShowDungeonCompleteCinematic());

        EndCombat();
    }

    /// <summary>
    /// Depends on each chest calling ChestRemoved when it goes away. Both the end of the combat and
    /// each wave change wait here.
    /// </summary>
    private System.Collections.IEnumerator WaitForChestsToDisappear()
    {
        while (rewardChests != null && rewardChests.Count > 0)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Uses the current room's center transform when it exists, otherwise the squads manager's
    /// center.
    /// </summary>
    public Vector3 CombatCenter
    {
        get
        {
            return TerrainManager.CurrentRoom.CombatCenter != null ? TerrainManager.CurrentRoom.CombatCenter.position : squadsManager.CombatCenter;
        }
    }

    /// <summary>
    /// Spawns the big dungeon chest at the combat center and waits until it opens, then flies the
    /// rewards from just above it. The dungeon completion reward is deducted first, because its own
    /// cinematic presents it later.
    /// </summary>
    private System.Collections.IEnumerator ShowDungeonEndRewards()
    {
        if (missionRewards != null)
        {
            BasicRewardChestController chest = BasicRewardChestController.Create("GamePrefabs/Combat/BigRewardChest", missionRewards, CombatCenter, new Vector3(0f, -90f, 0f));

            while (!chest.Opened)
            {
                yield return null;
            }

            EffectsManager effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");

            Vector3 startPosition = chest.GetPosition();
            startPosition.y += 3f;
            Vector3[] endPositions = new Vector3[] { new Vector3(-280f, 103f, 0f), new Vector3(0f, 103f, 0f), new Vector3(280f, 103f, 0f) };

            destroyDungeonRewards = new FlagTrigger();

            float initialDelay = 0.15f;

            // Each entry whose name matches has the completion quantity subtracted. The first one
            // that reaches zero or below is removed and the scan stops. For example, 50 of an item
            // with 20 for completion leaves 30 in the flight.
            if (dungeonCompletionReward != null)
            {
                foreach (ItemInfo reward in missionRewards)
                {
                    if (reward.name == dungeonCompletionReward.name)
                    {
                        reward.quantity -= dungeonCompletionReward.quantity;

                        if (reward.quantity <= 0)
                        {
                            missionRewards.Remove(reward);
                            break;
                        }
                    }
                }
            }

            // Only the first three rewards fly, one per fixed end position, delayed 0, 0.15 and
            // 0.30 seconds.
            for (int i = 0; i < missionRewards.Count; i++)
            {
                ItemInfo rewardInfo = missionRewards[i];

                if (rewardInfo != null && i < endPositions.Length)
                {
                    effectsManager.ShowReward(i * initialDelay, startPosition, endPositions[i], rewardInfo, destroyDungeonRewards);
                }
            }

            while (!chest.Left)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// The "Dungeons" prefab variant is used only for a won dungeon, for example
    /// "Combat/CombatResultPopupDungeons". Mission rewards are listed first, then each collected
    /// chest's reward. The popup is removed once it has closed.
    /// </summary>
    private System.Collections.IEnumerator ShowCombatResultPopup()
    {
        string prefabPath = "Combat/CombatResultPopup" + (!userWon || !MissionData.IsDungeon ? string.Empty : "Dungeons");
        combatResultPopup = popupManager.Create<CombatResultPopup>(prefabPath);
        combatResultPopup.Dungeon = MissionData.IsDungeon;

        if (MissionData.IsDungeon)
        {
            combatResultPopup.LastDungeonFloor = MissionData.IsLastDungeonFloor;
        }

        combatResultPopup.Multiplayer = MissionData.Multiplayer;
        combatResultPopup.Won = userWon;

        if (MissionData.Multiplayer)
        {
            combatResultPopup.MultiplayerLossPoints = MissionData.OpponentPlayer.LossPoints;
            combatResultPopup.MultiplayerWinPoints = MissionData.OpponentPlayer.WinPoints;
        }

        if (missionRewards != null)
        {
            combatResultPopup.AddMissionRewards(missionRewards);
        }

        foreach (int chestCollectedId in collectedRewardsIds)
        {
            combatResultPopup.AddReward(GetChestRewardInfo(chestCollectedId));
        }

        //Duplock control
        if (combatResultPopup.CanShowVideo(this, userWon, combatResult))
        {
            // Choosing to watch the video only sets mustShowVideo. The ad plays in
            // BeforeLeaveCombatWorld, and the flag adds DuplicateReward to the finish command when
            // that is sent later.
            combatResultPopup.OnWatchVideo = OnwatchVideo;
        }

        RewardingAdsFacade.OfferRewardingAds(ProfileSettings.doubleRewardRewardControlId);

        popupManager.Show(combatResultPopup);
        tutorialCombatReporter.CombatResultPopupShown(userWon);
        while (!combatResultPopup.Closed)
        {
            yield return null;
        }

        RemoveCombatResultPopup();
    }

    private void OnwatchVideo()
    {
        mustShowVideo = true;
    }

    /// <summary>
    /// Only multiplayer wins spin the wheel. After it closes, one more frame passes before the
    /// arena facade is asked for the winning slot, whose reward is shown in its own popup.
    /// </summary>
    private System.Collections.IEnumerator ShowWheelOfFortune()
    {
        if (userWon && MissionData.Multiplayer)
        {
            FortuneWheelPopup popup = popupManager.Create<FortuneWheelPopup>("fortuneWheelPopup");
            popup.opponent = MissionData.OpponentPlayer;
            popupManager.Show(popup);

            yield return new Popup.WaitPopupClosed(popup);

            yield return null;

            Calnorex.Game.Models.Arena.WheelOfFortune wheelResult = arenaFacade.GetWheelOfFortune(MissionData.OpponentPlayer);
            WinPrizePopup winPrizePopup = popupManager.Create<WinPrizePopup>("WinPrizePopup");
            winPrizePopup.Reward = wheelResult.Slots[wheelResult.WinnerIndex].Reward;
            popupManager.Show(winPrizePopup);

            yield return new Popup.WaitPopupClosed(winPrizePopup);
        }
    }

    private System.Collections.IEnumerator ShowDungeonCompleteCinematic()
    {
        if (dungeonCompletionReward != null)
        {
            // The completion cinematic uses the terrain's first boss room.
            yield return StartCoroutine(ShowCinematic("DungeonCompleteRewardCinematic", new DungeonCompleteRewardInfo(dungeonCompletionReward, TerrainManager.TerrainDefinition.WavesDef.BossRooms[0]), true));
        }
    }

    /// <summary>
    /// Always sets the dungeon reward trigger when it exists. The popup is closed at most once,
    /// since its reference is cleared.
    /// </summary>
    private void RemoveCombatResultPopup()
    {
        if (destroyDungeonRewards != null)
        {
            destroyDungeonRewards.Flag = true;
        }

        if (combatResultPopup != null)
        {
            combatResultPopup.Close();
            combatResultPopup = null;
        }
    }

    private void EndCombat()
    {
        StartCoroutine(EndingCombat());
    }

    /// <summary>
    /// A lost mission dispatches a map change for that mission code, then waits out pauses, clears
    /// every task in the Combat scope and exits normally.
    /// </summary>
    private System.Collections.IEnumerator EndingCombat()
    {
        RemoveCombatResultPopup();

        //Call tutorial
        tutorialCombatReporter.CombatResultPopupClosed(userWon);

        //Change the enemy
        if (!userWon)
        {
            if (MissionData.MissionCode != null)
            {
                BasicEventManager.Dispatch(this, new MapChangeEventArgs(false, MissionData.MissionCode));
            }
        }

        while (Paused)
        {
            yield return null;
        }

        taskManager.ClearAllScopeTasks("Combat");

        WaitToExitCombat(false);
    }

    /// <summary>
    /// Exits only when at least one user unit is deployed. Otherwise the defense deployment stays
    /// open.
    /// </summary>
    public void SetDefense()
    {
        SetupUserArmy();

        if (userArmy.Units.Count > 0)
        {
            WaitToExitCombat(false);
        }
    }

    /// <summary>
    /// Exits with abandoned true, which reports LOST_BY_QUIT and skips the defense save.
    /// </summary>
    public void AbandonCombat()
    {
        WaitToExitCombat(true);
    }

    /// <summary>
    /// Plays at most one victory cinematic, checked in order: the terrain's pre-victory task, then
    /// the presented unit (none when it is a spell), then the territory conquest cinematic. Losses
    /// only stop the music.
    /// </summary>
    private System.Collections.IEnumerator ShowCombatEndCinematic()
    {
        StopCombatMusic();

        if (userWon)
        {
            if (!string.IsNullOrEmpty(Terrain.PreVictoryTask))
            {
                yield return StartCoroutine(ShowCinematic(Terrain.PreVictoryTask, null, true));

                yield break;
            }

            if (unitToPresentCode != null)
            {
                Calnorex.Commons.Models.Items.Definitions.ItemDefinition itemDef = ItemFacade.GetItemDefinition(unitToPresentCode.Value);
                bool isSpell = itemDef.GetCapability<Calnorex.Commons.Models.Capabilities.Items.Taggable>().HasTag("spell");
                if (isSpell)
                {
                    yield break;
                }
                else
                {
                    CinematicInfo info = new UnitPresentationInfo(unitToPresentCode.Value, unitToPresentLevel);

                    yield return StartCoroutine(ShowCinematic("UnitPresentationCinematic", info, true));
                }

                yield break;
            }

            if (producerCombat || castleCombat || towerCombat)
            {
                CounterFacade counterFacade = Context.Instance.GetObject<CounterFacade>("counterFacade");
                // One is added to the owned-territory counter to include this conquest. For
                // example, 4 owned before the win shows 5 of the total.
                int ownedTerritories = counterFacade.GetValue(CounterCodes.OwnedTerritories) + 1;
                int totalTerritories = mapFacade.GetMainMapTotalTerritories();
                string cinematicName = producerCombat ? "ConquerProducer" : (castleCombat ? "ConquerCastle" : (!userOwnsCastleTower ? "ConquerTower" : "DefendTower"));

                CinematicInfo info = new CinematicInfo("GamePrefabs/Cinematics/" + cinematicName);
                info.AddLocalization("Current", ownedTerritories);
                info.AddLocalization("Total", totalTerritories);
                info.AddExtraData("backgroundPrefabPath", TerrainManager.TerrainDefinition.PrefabPath);

                yield return StartCoroutine(ShowCinematic("SimpleCinematic", info, true));

                yield break;
            }
        }
    }

    /// <summary>
    /// Fades to black when there is no info or the info asks for it. It then either destroys the
    /// combat world or just hides it, runs the cinematic task and removes the fade once the task is
    /// running. After the task completes, a hidden world is shown again.
    /// </summary>
    private System.Collections.IEnumerator ShowCinematic(string taskName, CinematicInfo info, bool destroyWorld = true)
    {
        BlackFader fader = null;

        if (info == null || info.FadeOut)
        {
            fader = BlackFader.CreateFadeOut(null, false);

            while (fader.Fading)
            {
                yield return null;
            }
        }

        if (destroyWorld)
        {
            ClearWorld();
        }
        else
        {
            SetWorldVisible(false);
        }

        cinematicTask = taskConfiguredManager.Execute(taskName, new CinematicTaskFlow(info, info == null ? null : info.PrefabPath), "Combat");

        if (fader != null)
        {
            fader.Remove(1);
        }

        while (!cinematicTask.Completed)
        {
            yield return null;
        }

        if (!destroyWorld)
        {
            SetWorldVisible(true);
        }

        ClearCinematics();
    }

    /// <summary>
    /// cinematicTask is cleared only when it was still running and had to be cancelled. A completed
    /// task reference stays until the next one replaces it.
    /// </summary>
    private void ClearCinematics()
    {
        if (cinematic != null)
        {
            cinematic.Remove();
            cinematic = null;
        }

        if (cinematicTask != null && !cinematicTask.Completed)
        {
            cinematicTask.Cancel();
            cinematicTask = null;
        }
    }

    /// <summary>
    /// Plays when any kill or skipped-battle XP raised the hero past its level at the fight start.
    /// </summary>
    private System.Collections.IEnumerator ShowShogunLevelUpCinematic()
    {
        if (shogunLeveledUp)
        {
            yield return StartCoroutine(ShowCinematic("HeroLevelUpCinematic", new ShogunLevelUpCinematicInfo(shogunLevel), true));
        }
    }

    /// <summary>
    /// Predicts the arena category after this fight by adding the opponent's LossPoints on a loss
    /// or WinPoints on a win. For example, 1000 + 25 = 1025 would move the user up if 1025 falls in
    /// a different category. The last argument tells the cinematic whether points rose.
    /// </summary>
    private System.Collections.IEnumerator ShowMultiplayerCategoryChangedCinematic()
    {
        if (MissionData.Multiplayer)
        {
            int currentBP = arenaFacade.GetBattlePoints();
            CategoryDefinition currentCategory = arenaFacade.GetCurrentCategory();

            int newBP = currentBP + (!userWon ? MissionData.OpponentPlayer.LossPoints : MissionData.OpponentPlayer.WinPoints);
            CategoryDefinition newCategory = arenaFacade.GetCategoryByPoints(newBP);

            //Category Change
            if (currentCategory != newCategory)
            {
                yield return StartCoroutine(ShowCinematic("MultiplayerCategoryChangedCinematic", new MultiplayerCategoryChangedInfo(newCategory, newBP, newBP > currentBP), true));
            }
        }
    }

    private void WaitToExitCombat(bool abandoned)
    {
        StartCoroutine(WaitingToExitCombat(abandoned));
    }

    /// <summary>
    /// Waits until the end of the frame and for any pause to end before exiting.
    /// </summary>
    private System.Collections.IEnumerator WaitingToExitCombat(bool abandoned)
    {
        yield return new WaitForEndOfFrame();

        while (Paused)
        {
            yield return null;
        }

        ExitCombat(abandoned);
    }

    /// <summary>
    /// StopAllCoroutines halts every coroutine on this component, including the one that called
    /// here, but the rest of this method still runs. The victory task coroutine below starts after
    /// the stop and survives it.
    /// </summary>
    private void ExitCombat(bool abandoned)
    {
        TerrainManager.StopTerritoryAmbienceSound();

        StopAllCoroutines();

        if (!finishCommandSent)
        {
            SendFinishMissionCommand(abandoned);
        }

        EndTimeScale();

        applicationManager.applicationResumed -= OnApplicationResumed;

        // Test fight mode ends the whole application instead of leaving to another world.
        if (IsTestFightMode)
        {
            applicationManager.ShutdownApplication();
            return;
        }

        if (userWon && !string.IsNullOrEmpty(Terrain.VictoryTask))
        {
            StartCoroutine(ExcecutingVictoryTask());
        }
        else
        {
            BeforeLeaveCombatWorld();
        }
    }

    /// <summary>
    /// Tears the combat world down first, since the victory task runs in its place.
    /// </summary>
    private System.Collections.IEnumerator ExcecutingVictoryTask()
    {
        DisableWorld();
        TaskStatus victoryTask = taskConfiguredManager.Execute(Terrain.VictoryTask, new CustomDefaultTaskFlow(), "Combat");
        while (!victoryTask.Completed)
        {
            yield return null;
        }

        BeforeLeaveCombatWorld();
    }

    /// <summary>
    /// Plays the rewarded ad if the user asked for it. The arena launcher or dungeon selector, when
    /// shown, delay LeaveCombatWorld until they close.
    /// </summary>
    private void BeforeLeaveCombatWorld()
    {
        if (mustShowVideo)
        {
            this.RewardingAdsFacade.Show(ProfileSettings.doubleRewardRewardControlId);
        }

        if (ShowArenaLauncherOnEnd)
        {
            ArenaLauncherPopup launcherPopup = popupManager.Create<ArenaLauncherPopup>("ArenaLauncherPopup");
            launcherPopup.OnClosePressed = LeaveCombatWorld;
            popupManager.Show(launcherPopup);
        }
        else if (ShowDungeonSelectorOnEnd)
        {
            DungeonSelectorPopup dungeonSelectPopup = popupManager.Create<DungeonSelectorPopup>("Dungeon/DungeonSelectorPopup");
            dungeonSelectPopup.OnClosePressed = LeaveCombatWorld;
            dungeonSelectPopup.StartingDungeonCode = MissionData.ContinentCode;
            popupManager.Show(dungeonSelectPopup);
        }
        else
        {
            LeaveCombatWorld();
        }
    }

    /// <summary>
    /// Without EndWorldTarget the user returns to "Map" with item id -1. With a target but no tag,
    /// the target opens with no parameter. With both, the first item carrying the tag supplies the
    /// id, so at least one such item must exist.
    /// </summary>
    private void LeaveCombatWorld()
    {
        if (string.IsNullOrEmpty(MissionData.EndWorldTarget))
        {
            // Default data
            worldSwitcher.SwitchTo("Map", new CombatSwitchParam(-1, combatResult, mustShowVideo, MissionData.MissionCode, MissionData.MissionId));
        }
        else if (string.IsNullOrEmpty(MissionData.EndWorldTargetTag))
        {
            // Only target
            worldSwitcher.SwitchTo(MissionData.EndWorldTarget, null);
        }
        else
        {
            // Specified data
            IList<Calnorex.Commons.Models.Items.Item> items = ItemFacade.GetItemsWithTag(MissionData.EndWorldTargetTag);

            worldSwitcher.SwitchTo(MissionData.EndWorldTarget, new CombatSwitchParam(items[0].Id, combatResult, mustShowVideo, MissionData.MissionCode, MissionData.MissionId));
        }
    }

    /// <summary>
    /// Full teardown used before the victory task. Unlike ClearWorld, it also removes squads,
    /// cinematics and chests and unsubscribes from application resume.
    /// </summary>
    public void DisableWorld()
    {
        RemoveCombatResultPopup();
        RemoveCamera();

        if (squadsManager != null)
        {
            squadsManager.ClearAllSquads();
        }

        ClearItemsRoot();
        ClearCinematics();
        ResetChests();

        TerrainManager.Clear();

        applicationManager.applicationResumed -= OnApplicationResumed;
    }

    /// <summary>
    /// Lighter teardown used before cinematics that destroy the world. Squads and chests stay
    /// registered.
    /// </summary>
    private void ClearWorld()
    {
        RemoveCombatResultPopup();
        ClearItemsRoot();
        TerrainManager.Clear();
        RemoveCamera();
    }

    /// <summary>
    /// Hides or shows the camera, items root, terrain and the NGUI 2D camera together, so a
    /// cinematic can play over a preserved world.
    /// </summary>
    private void SetWorldVisible(bool visible)
    {
        if (cameraController != null)
        {
            cameraController.gameObject.SetActive(visible);
        }

        ItemsRootController.Instance.gameObject.SetActive(visible);
        if (TerrainManager != null)
        {
            TerrainManager.Visible = visible;
        }

        ((Behaviour)CameraControllerProxy.Instance.GetNGUI2DCamera()).enabled = visible;
    }
    #endregion

    #region Squads
    /// <summary>
    /// In a defense deployment, a fresh army is built from the current user units to get its power.
    /// This also reassigns their ids each time.
    /// </summary>
    private void UpdateUnitsDeployedInfo()
    {
        HUDController.SetCurrentUnits(User.Units.Count);
        HUDController.UpdateDeploymentButtonsEnabled();

        if (MissionData.DeployingDefense)
        {
            UserArmy userArmy = GetUserArmy();
            Calnorex.Game.Models.Armies.ArmyMetadata armyMetadata = unitFacade.GetArmyMetadata(userArmy);
            HUDController.UpdateDefenseInfo(armyMetadata);
            HUDController.UpdateDefenseProgressBar(armyMetadata.Power);
        }
    }

    /// <summary>
    /// Only non-hero units count against storage. Deploying one of them with 10 used makes it 9,
    /// and the hero changes only the stock.
    /// </summary>
    private void SubstractUserUnitsStock(int unitCode)
    {
        if (!IgnoreStockLimit)
        {
            availableArmy.Remove(unitCode, 1);

            if (unitCode != unitSettings.ShogunDefinition.Code)
            {
                storageUsedCapacity--;
            }
        }
    }

    private void AddUserUnitsStock(int unitCode)
    {
        if (!IgnoreStockLimit)
        {
            availableArmy.Add(unitCode, 1);

            if (unitCode != unitSettings.ShogunDefinition.Code)
            {
                storageUsedCapacity++;
            }
        }
    }

    public bool IsShogun(int itemCode)
    {
        return itemCode == unitSettings.ShogunDefinition.Code;
    }

    /// <summary>
    /// Allowed when limits are ignored, for the hero, or while storage has room. With 20 of 20
    /// used, a normal unit stays deployed and a full-storage event is raised instead.
    /// </summary>
    public void UndeploySquad(CombatSquad squad)
    {
        if (IgnoreStockLimit || IsShogun(squad.SquadUnit.Definition.Code) || storageUsedCapacity < storageFullCapacity)
        {
            AddUserUnitsStock(squad.SquadUnit.Definition.Code);
            squadsManager.WalkSquadOut(squad);

            if (squad.IsUserTeam)
            {
                UpdateUnitsDeployedInfo();
            }
        }
        else
        {
            BasicEventManager.Dispatch(this, new FullStorageEventArgs(UNITS_STORAGE_NAME));
        }
    }

    public CombatSquad AddSquad(TeamUnitDefinition teamUnitDef, UnitTeam side, IEnumerable<Equipment> equipments, Team color, bool ignoreStock, bool mustWalkIn, int waveIndex)
    {
        return AddSquad(teamUnitDef.Code, teamUnitDef.Level, side, equipments, teamUnitDef.Customization, color, ignoreStock, mustWalkIn, waveIndex, teamUnitDef.Slot, teamUnitDef.Id);
    }

    /// <summary>
    /// Stock is deducted only for user units whose caller did not pass ignoreStock. Wave and
    /// opponent units are created with ignoreStock true.
    /// </summary>
    public CombatSquad AddSquad(int unitCode, int unitLevel, UnitTeam side, IEnumerable<Equipment> equipments, CustomizationInfo customization, Team color, bool ignoreStock, bool mustWalkIn, int waveIndex, int? slotIndex, int? id)
    {
        if (!ignoreStock && side == User.Side)
        {
            SubstractUserUnitsStock(unitCode);
        }

        UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(unitCode);

        Calnorex.Game.Models.Units.Unit unit = new Calnorex.Game.Models.Units.Unit(unitDefinition, unitLevel, side, equipments, customization, id);
        unit.combatManager = this;

        CombatUnitController unitController = CreateUnitController(unitDefinition, unitLevel, side, color, unit);

        return CreateSquad(unit, unitController, side, mustWalkIn, waveIndex, slotIndex);
    }

    /// <summary>
    /// The user's hero always belongs to wave 0 and gets no preset id. Its level, equipment and
    /// customization come from the hero facade.
    /// </summary>
    public CombatSquad AddUserShogunSquad(bool ignoreStock, bool mustWalkIn, int? slotIndex)
    {
        return AddShogunSquad(HeroFacade.GetCurrentLevel(), User.Side, HeroFacade.GetEquippedEquipments(), HeroFacade.GetCustomizationInfo(), ignoreStock, mustWalkIn, 0, slotIndex, null);
    }

    public CombatSquad AddShogunSquad(int unitLevel, UnitTeam side, List<Equipment> equipments, CustomizationInfo customization, bool ignoreStock, bool mustWalkIn, int waveIndex, int? slotIndex, int? id)
    {
        if (!ignoreStock && side == User.Side)
        {
            SubstractUserUnitsStock(unitSettings.ShogunDefinition.Code);
        }

        Calnorex.Game.Models.Units.Unit unit = new Calnorex.Game.Models.Units.Unit(unitSettings.ShogunDefinition, unitLevel, side, equipments, customization, id);
        unit.combatManager = this;

        CombatUnitController unitController = CreateShogunController(equipments, customization);

        return CreateSquad(unit, unitController, side, mustWalkIn, waveIndex, slotIndex);
    }

    /// <summary>
    /// The unit is added to both its player's list and the combat-wide Units list. RemoveUnit
    /// undoes both.
    /// </summary>
    private CombatSquad CreateSquad(Calnorex.Game.Models.Units.Unit unit, CombatUnitController unitController, UnitTeam teamSide, bool mustWalkIn, int waveIndex, int? slotIndex)
    {
        CombatSquad squad = squadsManager.CreateSquad(unit, unitController, teamSide, mustWalkIn, waveIndex, slotIndex);
        unit.Player.Units.Add(unit);        
        Units.Add(unit);

        if (squad.IsUserTeam)
        {
            UpdateUnitsDeployedInfo();
        }

        return squad;
    }

    /// <summary>
    /// Rebuilds the user's hero squad when its customization or equipment no longer matches the
    /// hero facade. The new squad keeps the old slot, does not touch stock, does not walk in and is
    /// marked deployed right away.
    /// </summary>
    public void UpdateUserShogun()
    {
        Calnorex.Game.Models.Units.Unit shogun = GetUnit(unitSettings.ShogunDefinition.Code, User.Side);
        if (shogun != null)
        {
            //Test appereance change
            List<Equipment> equipments = HeroFacade.GetEquippedEquipments();
            CustomizationInfo customization = HeroFacade.GetCustomizationInfo();

            if (!shogun.Customization.Equals(customization) || Calnorex.Game.Combat.CombatUtils.EquipmentChanged(shogun.Equipments, equipments))
            {
                //Replace
                int oldSlotIndex = shogun.squad.SlotIndex;
                squadsManager.RemoveSquad(shogun.squad, false);
                CombatSquad squad = AddUserShogunSquad(true, false, oldSlotIndex);
                squad.SetDeployed(true);

                HUDController.UpdateDeploymentButtonsEnabled();
                HUDController.UpdateShogunBtn();
            }
        }
    }

    /// <summary>
    /// Builds the unit view with level, team and customization variables, wraps it in a GameObject
    /// named after the side and view, and attaches the controller and strategy from the view
    /// definition. Parenting under the items root lets ClearItemsRoot destroy it.
    /// </summary>
    private CombatUnitController CreateUnitController(UnitDefinition unitDefinition, int unitLevel, UnitTeam unitTeam, Team team, Calnorex.Game.Models.Units.Unit unit)
    {
        ViewDefinition viewDefinition = viewSettings.GetViewDefinition(unitDefinition.Code);
        ActorViewController view = viewFactory.GetActorView(viewDefinition.GetFullPrefabPath(-1), viewDefinition.CombatAnimator, Calnorex.Game.Facades.Units.UnitFacade.GetLocalVars(unitLevel, team, unit.Customization));

        GameObject go = new GameObject();
        go.name = unitTeam.ToString() + " " + view.name;
        CombatUnitController unitController = viewFactory.AddController(go, viewDefinition) as CombatUnitController;
        viewFactory.AddStrategy(go, viewDefinition, unitController, null);

        unitController.SetView(view, viewDefinition.Anchors, unitDefinition.ViewDefinition.Scale);

        go.transform.parent = ItemsRootController.Instance.transform;

        return unitController;
    }

    /// <summary>
    /// Removes the unit from both lists and clears all its statuses.
    /// </summary>
    public void RemoveUnit(Calnorex.Game.Models.Units.Unit unit)
    {
        unit.Player.Units.Remove(unit);
        Units.Remove(unit);
        unit.ClearAllStatuses();
    }

    /// <summary>
    /// Hero controllers come from the hero factory instead of the view factory, but end up under
    /// the same items root.
    /// </summary>
    private CombatUnitController CreateShogunController(List<Equipment> equipments, CustomizationInfo customization)
    {
        ShogunFactory factory = Context.Instance.GetObject<ShogunFactory>("shogunFactory");
        CombatUnitController unitController = factory.CreateController(equipments, customization, unitSettings.ShogunDefinition.ViewDefinition.Scale) as CombatUnitController;
        unitController.gameObject.transform.parent = ItemsRootController.Instance.transform;

        return unitController;
    }

    private string GetViewDefController(ViewDefinition definition, GameState gameState)
    {
        if (string.IsNullOrEmpty(definition.Controller))
        {
            return definition.Type.GetStateDefinition(gameState.Current.Name).Controller;
        }
        else
        {
            return definition.Controller;
        }
    }
    #endregion

    #region Combat state
    private void CombatStateChanged()
    {
        HUDController.CombatStateChanged();
    }
    #endregion

    #region Attacks
    /// <summary>
    /// Setting selectedAttacker ends the wait in CombatingCoroutine, which then resolves the
    /// attack.
    /// </summary>
    public void PerformAttack(CombatSquad attackingSquad)
    {
        selectedAttacker = attackingSquad;

        selectedAttacker.SendSquad();

        SquadsManager.ClearAttackingSquad();
    }

    public void ClearSelectedAttacker()
    {
        selectedAttacker = null;
    }
    #endregion

    #region Spells
    public void SelectSpell(UnitTeam team, int spellCode)
    {
        SelectSpell(new Spell(team, unitSettings.GetSpellDefinition(spellCode)));
    }

    /// <summary>
    /// Clears the current selection overlays first. A spell that needs a target waits in
    /// SelectedSpell, and target spots are shown only for a user spell outside autocombat. Other
    /// spells are cast immediately.
    /// </summary>
    public void SelectSpell(Spell spell)
    {
        tutorialCombatReporter.SpellSelected(spell);

        squadsManager.SetReadyVisible(false);
        squadsManager.SetResurrectBalloonVisible(false);

        squadsManager.ClearAttackingSquad();
        squadsManager.HideTargetSpots();
        squadsManager.HideCategoryMods();

        if (spell.MustSelectTarget)
        {
            SelectedSpell = spell;
            if (IsUserTeam(spell.Team) && !AutoCombat)
            {
                squadsManager.SetTeamTargetSpotsVisible(spell.TargetTeam, true);
            }
        }
        else
        {
            SelectedSpell = spell;
            CastSelectedSpell();
        }
    }

    /// <summary>
    /// Ignored while another spell is being resolved or autocombat is on. A user cast is counted in
    /// usedSpells and takes one from stock when that code is stocked. The player is marked as
    /// having cast, and the spell moves from SelectedSpell to castingSpell for the turn loop to
    /// resolve.
    /// </summary>
    public void CastSelectedSpell()
    {
        if (castingSpell == null && !AutoCombat)
        {
            if (SelectedSpell != null)
            {
                if (!SelectedSpell.AlreadyUsed)
                {
                    if (SelectedSpell.Team == User.Side)
                    {
                        usedSpells.Add(SelectedSpell.Definition.Code, 1);

                        if (availableSpells.Keys.Contains(SelectedSpell.Definition.Code))
                        {
                            availableSpells.Remove(SelectedSpell.Definition.Code, 1);
                        }
                    }

                    GetPlayer(SelectedSpell.Team).CastedSpell = true;
                    castingSpell = SelectedSpell;

                    DeselectSpell();
                }
            }
        }
    }

    public void ClearCastingSpell()
    {
        castingSpell = null;
    }

    /// <summary>
    /// Drops the pending spell and, on the user's turn, shows the ready overlays again.
    /// </summary>
    public void CancelSpellSelection()
    {
        DeselectSpell();
        if (IsUserTurn)
        {
            ShowUserTeamReady();
        }
    }

    private void DeselectSpell()
    {
        if (SelectedSpell != null)
        {
            SelectedSpell = null;
            squadsManager.HideTargetSpots();
        }
    }
    #endregion

    #region Team Squads Canvas Ready
    public void ShowUserTeamReady()
    {
        squadsManager.SetTeamReadyVisible(User.Side, true);
        squadsManager.SetResurrectBalloonVisible(true);
    }
    #endregion

    #region Autocombat
    public bool AutoCombat
    {
        get;
        private set;
    }

    /// <summary>
    /// Switching autocombat off also clears any autocombat target the squads manager chose.
    /// </summary>
    public void SetAutoCombat(bool autoCombat)
    {
        if (autoCombat != AutoCombat)
        {
            AutoCombat = autoCombat;
        }

        if (squadsManager != null && !AutoCombat)
        {
            squadsManager.ClearAutoCombatTarget();
        }
    }
    #endregion

    #region Turn
    /// <summary>
    /// True when the acting side matches the user's side. For a defending user, currentTurnAttacker
    /// false means it is the user's turn.
    /// </summary>
    public bool IsUserTurn
    {
        get
        {
            return currentTurnAttacker == (User.Side == UnitTeam.Attacker);
        }
    }

    public UnitTeam CurrentTurnSide
    {
        get
        {
            return !IsUserTurn ? Opponent.Side : User.Side;
        }
    }

    public Calnorex.Game.Models.Users.Team CurrentTurnColor
    {
        get
        {
            return (!IsUserTurn) ? Opponent.TeamColor : User.TeamColor;
        }
    }

    public Calnorex.Game.Models.Users.Team CurrentRoundStartingColor
    {
        get
        {
            return !currentRoundStartedAttacker ? Defender.TeamColor : Attacker.TeamColor;
        }
    }

    public bool PlayingUserTurn
    {
        get;
        private set;
    }

    /// <summary>
    /// Any color other than the user's is mapped to the opponent's side.
    /// </summary>
    public UnitTeam GetColorSide(Team color)
    {
        return color != User.TeamColor ? Opponent.Side : User.Side;
    }
    #endregion

    #region Combating
    /// <summary>
    /// Main combat loop. The inner loop runs one turn per pass: it starts a new round when no unit
    /// anywhere is ready, lets the acting side pick an attack or cast spells, resolves the attack
    /// and flips the turn. When a wave ends but the combat does not, the side left without living
    /// units brings in its next wave. The loop ends by starting FinishingCombat.
    /// </summary>
    private System.Collections.IEnumerator CombatingCoroutine()
    {
        PrefabsPoolManager.Instance.RemovePrefabPool("Popup");
        // The popup prefab pool is dropped before the user's effects are preloaded into the Combat
        // pool.
        yield return PrefabsPoolManager.Instance.PreloadPrefabsList("Combat", GetUserFXsToPool());

        while (Paused)
        {
            yield return null;
        }

        if (RulesManager.SpecialRule != SpecialRule.Powerless)
        {
            yield return StartCoroutine(SkillsManager.TriggerOnCombatStart(CombatUtils.GetLivingUnits(Units)));
        }

        yield return StartCoroutine(NextWave());

        while (!IsCombatCompleted())
        {
            while (!IsWaveOrCombatCompleted())
            {
                IEnumerable<Calnorex.Game.Models.Units.Unit> totalReadyUnits = CombatUtils.GetReadyUnits(Units);

                // With no ready units on either side the round is over. End-of-round effects and a
                // new round run before this turn starts.
                if (totalReadyUnits.Count() == 0)
                {
                    yield return StartCoroutine(RoundEnded());
                    yield return StartCoroutine(NextRound());
                }

                turnsCounter++;
                CanSelectCombatAction = true;

                tutorialCombatReporter.TurnStarted(turnsCounter, IsUserTurn);

                while (Paused)
                {
                    yield return null;
                }

                IEnumerable<Calnorex.Game.Models.Units.Unit> playerReadyUnits = CombatUtils.GetReadyUnits(GetPlayer(CurrentTurnSide).Units);

                // A side with no ready units, or a turn where the wave has already ended, skips
                // straight to PlayerTurnEnded, which passes the turn.
                if (playerReadyUnits.Count() > 0 && !IsWaveOrCombatCompleted())
                {
                    if (IsUserTurn)
                    {
                        User.TurnStart(AutoCombat);

                        if (!AutoCombat)
                        {
                            ShowUserTeamReady();
                        }

                        PlayingUserTurn = true;

                        HUDController.UpdateSpellButtonEnabled();
                    }
                    else
                    {
                        Opponent.TurnStart(true);
                    }

                    tutorialCombatReporter.AttackSelectionStarted(turnsCounter, IsUserTurn);

                    // Remembers autocombat at the turn start, so a switch to autocombat mid-turn
                    // is handled once: overlays are hidden and the user AI takes over, provided
                    // the AI has not already attacked.
                    bool lastAutoCombatState = AutoCombat;

                    while (selectedAttacker == null)
                    {
                        if (IsUserTurn && !lastAutoCombatState && AutoCombat && !User.AI.AlreadyAttacked)
                        {
                            lastAutoCombatState = AutoCombat;
                            squadsManager.SetTeamReadyVisible(User.Side, false);
                            squadsManager.SetResurrectBalloonVisible(false);
                            squadsManager.HideTargetSpots();
                            squadsManager.ClearTargetSquad();
                            squadsManager.ClearAttackingSquad();
                            User.ChangedToAutocombat();
                            HUDController.UpdateSpellButtonEnabled();
                        }

                        // Spells are resolved inside the wait loop and do not end the turn. After
                        // resolving one, the loop waits for units to settle and then keeps waiting
                        // for an attack, unless the wave or combat has ended.
                        if (castingSpell != null)
                        {
                            CanSelectCombatAction = false;
                            while (Paused)
                            {
                                yield return null;
                            }
                            Voiceover.SpellCast();
                            castingSpell.Use();
                            HUDController.UpdateSpellButtonEnabled();
                            yield return StartCoroutine(SpellResolver.ResolveSpellAttack(castingSpell));
                            ClearCastingSpell();

                            CanSelectCombatAction = true;

                            //Should only break if combat/wave end
                            if (IsWaveOrCombatCompleted())
                            {
                                break;
                            }

                            //The unit should be ready after the attack is performed
                            yield return StartCoroutine(WaitForUnitsReady());

                            if (IsUserTurn && !AutoCombat)
                            {
                                ShowUserTeamReady();
                            }

                            squadsManager.ClearTargetSquad();
                            squadsManager.ClearAttackingSquad();
                        }

                        yield return null;
                    }

                    CanSelectCombatAction = false;

                    while (Paused)
                    {
                        yield return null;
                    }

                    squadsManager.SetHealthBalloonVisible(false);
                    squadsManager.SetResurrectBalloonVisible(false);
                    PlayingUserTurn = false;

                    if (!AutoCombat)
                    {
                        squadsManager.SetTeamReadyVisible(User.Side, false);
                        squadsManager.HideTargetSpots();

                        HUDController.UpdateSpellButtonEnabled();
                    }

                    // An attacker that is dead by this point does not attack. Only user attacks
                    // are tracked.
                    if (selectedAttacker != null && !selectedAttacker.Dead)
                    {
                        if (selectedAttacker.IsUserTeam)
                        {
                            combatTracking.AddAttack();
                        }

                        squadsManager.SetReadyVisible(false);
                        selectedAttacker.SetSquadAttacked(true);

                        HUDController.SquadStartedAttack();

                        yield return StartCoroutine(AttackResolver.ResolveAttack(selectedAttacker));
                    }

                    HUDController.SquadEndedAttack();

                    ClearSelectedAttacker();

                    // All squads must settle before the turn ends, so the next turn does not start
                    // during attack animations.
                    yield return StartCoroutine(WaitForUnitsReady());

                    if (IsUserTurn)
                    {
                        User.TurnEnded();
                    }
                    else
                    {
                        Opponent.TurnEnded();
                    }

                    if (!IsWaveOrCombatCompleted())
                    {
                        squadsManager.SetHealthBalloonVisible(true);
                        squadsManager.SetResurrectBalloonVisible(true);
                    }
                }

                PlayerTurnEnded();
                yield return null;
            }

            //Test next wave
            if (!IsCombatCompleted())
            {
                CombatPlayer nextWavePlayer = null;

                // The attacker is checked first. The side with no living units advances only if it
                // has another wave, otherwise nobody advances and IsCombatCompleted is left to end
                // the loop.
                if (Attacker.GetLivingUnits().Count == 0)
                {
                    if (Attacker.HasNextWave())
                    {
                        nextWavePlayer = Attacker;
                    }
                }
                else if (Defender.GetLivingUnits().Count == 0)
                {
                    if (Defender.HasNextWave())
                    {
                        nextWavePlayer = Defender;
                    }
                }

                if (nextWavePlayer != null)
                {
                    yield return StartCoroutine(RoundEnded());

                    yield return StartCoroutine(WaitForChestsToDisappear());

                    // WaveIdx is advanced before ReplaceTeamWave, because that reads it to choose
                    // the room and the units.
                    nextWavePlayer.WaveIdx++;
                    TaskStatus wavePresentationStatus = ReplaceTeamWave(nextWavePlayer);

                    while (!wavePresentationStatus.Completed)
                    {
                        yield return null;
                    }

                    CombatMessagePopup nextWaveMessage = ShowNextWaveMessage();
                    while (nextWaveMessage != null)
                    {
                        yield return null;
                    }

                    yield return StartCoroutine(NextWave());
                }
            }
        }

        StartCoroutine(FinishingCombat());
    }

    /// <summary>
    /// Updates the wave display, prepares squads, starts a round, then fires wave-start skills
    /// unless the combat ended or the Powerless rule is active.
    /// </summary>
    private System.Collections.IEnumerator NextWave()
    {
        tutorialCombatReporter.WaveStarted(Opponent.WaveIdx);

        while (Paused)
        {
            yield return null;
        }

        HUDController.RulesInfo.SetNewWave(Opponent.WaveIdx);

        squadsManager.PrepareCombatStart();

        yield return StartCoroutine(NextRound());

        if (!IsCombatCompleted() && RulesManager.SpecialRule != SpecialRule.Powerless)
        {
            yield return StartCoroutine(SkillsManager.TriggerOnWaveStart(CombatUtils.GetLivingUnits(Units)));
        }
    }

    /// <summary>
    /// Swaps a player's defeated wave for the next one. The old squads are captured before removal
    /// so the presentation can use them. The room changes to the new wave index before the new
    /// units are created. The task returned drives the camera between the old and new rooms.
    /// </summary>
    private TaskStatus ReplaceTeamWave(CombatPlayer player)
    {
        CombatRoom oldCombatRoom = TerrainManager.CurrentRoom;

        List<Calnorex.Game.Models.Units.Unit> oldUnits = player.Units;
        List<CombatSquad> oldTeamSquads = new List<CombatSquad>(CombatUtils.GetUnitsSquads(oldUnits));

        // Iterates from the end, so the loop stays correct even if removing a squad also removes
        // its unit from this same list.
        for (int i = oldUnits.Count - 1; i >= 0; i--)
        {
            Calnorex.Game.Models.Units.Unit unit = oldUnits[i];
            squadsManager.RemoveSquad(unit.squad, true);
        }

        TerrainManager.UpdateRoom(player.WaveIdx);

        List<CombatSquad> newTeamSquads = LoadTeamUnits(player);

        List<CombatSquad> opponentTeamSquads = new List<CombatSquad>(CombatUtils.GetUnitsSquads(player.Opponent.Units));

        UpdateLinkedViewUnits();

        return taskConfiguredManager.Execute(TerrainManager.GetWavePresentationTask(), new WavePresentationTaskFlow(cameraController, oldTeamSquads.ToArray(), newTeamSquads.ToArray(), opponentTeamSquads.ToArray(), oldCombatRoom, TerrainManager.CurrentRoom), "Combat");
    }

    /// <summary>
    /// Creates the squads of the player's current wave in ascending unit code order, ignoring stock
    /// and without walking in, each with its listed equipment.
    /// </summary>
    private List<CombatSquad> LoadTeamUnits(CombatPlayer player)
    {
        List<CombatSquad> teamSquads = new List<CombatSquad>();

        List<TeamUnitDefinition> definitions = player.Team.Waves[player.WaveIdx].Units;

        foreach (TeamUnitDefinition teamUnitDef in definitions.OrderBy(x => x.Code))
        {
            //Equipment
            List<Equipment> equipments = unitSettings.GetEquipments(teamUnitDef.Equipments);

            CombatSquad squad = AddSquad(teamUnitDef, player.Side, equipments, player.TeamColor, true, false, player.WaveIdx);

            teamSquads.Add(squad);
        }

        return teamSquads;
    }

    /// <summary>
    /// Checks only the first remaining squad each frame, so at most one squad is cleared per frame:
    /// five settled squads take five frames. A squad is cleared when it is not animating and is
    /// either dead or in combat position. Squads added after the snapshot are not waited for.
    /// </summary>
    private System.Collections.IEnumerator WaitForUnitsReady()
    {
        List<CombatSquad> squads = new List<CombatSquad>(squadsManager.Squads);

        while (squads.Count > 0)
        {
            CombatSquad notReadySquad = squads[0];

            if (!notReadySquad.Animating())
            {
                if (notReadySquad.Dead || notReadySquad.InCombatPosition)
                {
                    squads.Remove(notReadySquad);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// The HUD is told the color of the side whose turn just ended, before the turn flips.
    /// </summary>
    private void PlayerTurnEnded()
    {
        HUDController.PlayerTurnEnded(!currentTurnAttacker ? Defender.TeamColor : Attacker.TeamColor);

        currentTurnAttacker = !currentTurnAttacker;
    }

    /// <summary>
    /// Waits for each unit's life-based resurrection in turn, cancelling any that exceeds the
    /// timeout and reporting it. Round-end skills then fire unless the combat is over or the
    /// Powerless rule is active.
    /// </summary>
    private System.Collections.IEnumerator RoundEnded()
    {
        foreach (Calnorex.Game.Models.Units.Unit unit in Units)
        {
            Calnorex.Commons.Tasks.TaskStatus resurrectionTask = unit.ResurrectByLives();
            if (resurrectionTask != null)
            {
                float elapsedTime = 0;
                while (resurrectionTask != null && !resurrectionTask.Completed)
                {
                    yield return null;
                    elapsedTime += Time.deltaTime;
                    if (elapsedTime > VIEW_RESURRECTION_TIMEOUT)
                    {
                        ViewResurrectionTimedOut(unit, resurrectionTask);
                        resurrectionTask.Cancel();
                        resurrectionTask = null;
                    }
                }
            }
        }

        if (RulesManager.SpecialRule != SpecialRule.Powerless && !IsCombatCompleted())
        {
            yield return StartCoroutine(SkillsManager.TriggerOnRoundEnd(CombatUtils.GetLivingUnits(Units)));
        }
    }

    /// <summary>
    /// In test fight mode the timeout is only logged. Otherwise it is reported through the combat
    /// facade.
    /// </summary>
    private void ViewResurrectionTimedOut(Calnorex.Game.Models.Units.Unit unit, Calnorex.Commons.Tasks.TaskStatus resurrectTask)
    {
        if (IsTestFightMode)
        {
            log.ErrorFormat("TimeOut error resurrection - {0} - {1} - {2}", MissionData.MissionCode, unit.ToString(), ((Calnorex.Commons.Tasks.TaskContainer)resurrectTask.GetTask()).Name);

            return;
        }

        combatFacade.ViewResurrectionTimedOut(MissionData.MissionCode, unit, resurrectTask);
    }

    /// <summary>
    /// Weather skills trigger and cool down first. The first turn goes back to the side that
    /// started the combat, the round counter rises and both players start their round. If the
    /// combat is still on, every unit starts the round, living units tick their cooldowns,
    /// round-start skills fire, and the HUD, voiceover and tutorial are notified.
    /// </summary>
    private System.Collections.IEnumerator NextRound()
    {
        if (Weather != null)
        {
            yield return StartCoroutine(SkillsManager.TriggerWeatherSkills(SkillTrigger.OnRoundStart));
            Weather.UpdateSkillsCooldown();
        }

        currentTurnAttacker = currentRoundStartedAttacker;

        roundsCounter++;

        User.RoundStarted();
        Opponent.RoundStarted();

        if (!IsCombatCompleted())
        {
            foreach (Calnorex.Game.Models.Units.Unit u in Units)
            {
                u.StartRound();
            }

            foreach (Calnorex.Game.Models.Units.Unit u in Units)
            {
                if (!u.Dead)
                {
                    u.UpdateSkillsCooldown();
                }
            }

            if (RulesManager.SpecialRule != SpecialRule.Powerless)
            {
                yield return StartCoroutine(SkillsManager.TriggerOnRoundStart(CombatUtils.GetLivingUnits(Units)));
            }

            UpdateStatusesIcons();
            HUDController.RoundStarted();
            Voiceover.RoundStarted();
            tutorialCombatReporter.RoundStarted(roundsCounter);

            while (Paused)
            {
                yield return null;
            }
        }
    }

    public void UpdateStatusesIcons()
    {
        foreach (Calnorex.Game.Models.Units.Unit u in Units)
        {
            if (!u.Dead)
            {
                u.UpdateStatusesView();
            }
        }
    }
    #endregion

    #region Shogun rewards

    /// <summary>
    /// Grants hero XP for a group of killed units and starts the floating XP display. For kills
    /// worth 10 and 20 with a bonus factor of 0.5, the bonuses are floor(5) = 5 and floor(10) = 10,
    /// shogunXP grows by 45, and the text reads "+30 XP +15 XP". Returns null when nothing is
    /// shown: no kills, no user hero, hidden XP or no controller.
    /// </summary>
    public TaskStatus CreateShogunKillReward(List<Calnorex.Game.Models.Units.Unit> units)
    {
        if (units.Count > 0 && UserShogun != null)
        {
            if (!IsCustomCombat || !CustomCombatDef.HideHeroXP)
            {
                CombatUnitController controller = UserShogun.squad.GetUnitController<CombatUnitController>();

                if (controller != null)
                {
                    //Calculate XP
                    int basicXP = 0;
                    int? bonusXP = null;
                    foreach (Calnorex.Game.Models.Units.Unit u in units)
                    {
                        if (u.Id != null)
                        {
                            collectedShogunXPIds.Add(u.Id.Value);
                        }

                        ItemInfo xpInfo = HeroFacade.GetUnmodifiedXPReward(u);
                        int? bonus = null;

                        if (UserShogun.TotalXPRewardBonusFactor > 0)
                        {
                            bonus = Mathf.FloorToInt(xpInfo.quantity * UserShogun.TotalXPRewardBonusFactor);
                        }

                        shogunXP += xpInfo.quantity + (bonus == null ? 0 : bonus.Value);

                        basicXP += xpInfo.quantity;

                        if (bonus != null)
                        {
                            bonusXP = bonusXP != null ? bonusXP.Value + bonus.Value : bonus;
                        }
                    }

                    //Level up control
                    CheckShogunLevelUp();

                    //Display XP
                    Vector3 centerPosition = controller.ChestAnchor != null ? CameraControllerProxy.Instance.CameraToNGUI2D(controller.ChestAnchor.position) : controller.FeetPosition;
                    string xpText = " " + i18n["Text.Misc.XP"];
                    string xpQuantity = "+" + basicXP.ToString() + xpText + (bonusXP == null ? string.Empty : " +" + bonusXP.Value + xpText);

                    return taskConfiguredManager.Execute("ShowHeroXPRewards", new ShowRewardsTaskFlow(controller, controller.viewController, CombatUtils.GetUnitControllers(units).ToArray(), CombatUtils.GetUnitsViews(units).ToArray(), xpQuantity, ItemsRootController.Instance.transform, CameraControllerProxy.Instance.GetLayerManager().popupsPanel), "Combat");
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Only raises the level. The leveled-up flag stays set once any gain crosses a level boundary.
    /// </summary>
    public void CheckShogunLevelUp()
    {
        if (UserShogun != null)
        {
            if (!IsCustomCombat || !CustomCombatDef.HideHeroXP)
            {
                int newLevel = HeroFacade.GetLevelForXp(shogunXP);
                if (newLevel > shogunLevel)
                {
                    shogunLevel = newLevel;
                    shogunLeveledUp = true;
                }
            }
        }
    }

    #endregion

    #region Reward chest
    /// <summary>
    /// Chests appear only outside multiplayer, after the initial tutorial, for squads with an id
    /// whose opponent army entry has a chest reward.
    /// </summary>
    public void CreateRewardChest(CombatSquad squad)
    {
        if (!MultiplayerCombat && tutorialFacade.InitialTutorialCompleted())
        {
            if (squad.SquadUnit.Id != null)
            {
                if (MissionData.OpponentArmy.GetUnitById(squad.SquadUnit.Id.Value).ChestReward != null)
                {
                    rewardChests.Add(SquadRewardChestController.Create(squad));

                    Voiceover.RewardChestAppeared();

                    //Call tutorial
                    tutorialCombatReporter.RewardChestCreated(squad.SquadUnit.Id.Value);
                }
            }
        }
    }

    public SquadRewardChestController GetRewardChest(int id)
    {
        foreach (SquadRewardChestController controller in rewardChests)
        {
            if (controller.Id != null)
            {
                if (controller.Id.Value == id)
                {
                    return controller;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Collected ids are later listed in the result popup and reported with the finish command.
    /// </summary>
    public void ChestRewardCollected(CombatSquad squad)
    {
        tutorialCombatReporter.RewardChestEnded(squad.SquadUnit.Id.Value, true);

        if (squad.SquadUnit.Id != null)
        {
            collectedRewardsIds.Add(squad.SquadUnit.Id.Value);
        }
    }

    public void ChestRewardDisappeared(CombatSquad squad)
    {
        tutorialCombatReporter.RewardChestEnded(squad.SquadUnit.Id.Value, false);
    }

    public void ChestRemoved(SquadRewardChestController chest)
    {
        rewardChests.Remove(chest);
    }

    /// <summary>
    /// Flies the chest's reward icon and quantity from the squad toward the HUD center.
    /// </summary>
    public void ShowSquadReward(CombatSquad squad)
    {
        if (squad.SquadUnit.Id != null)
        {
            ItemInfo item = GetChestRewardInfo(squad.SquadUnit.Id.Value);

            Vector3 initialCenterPos = HUDController.DeployingTopCenterAnchor.transform.localPosition;

            taskConfiguredManager.Execute("FlyCombatReward", new SquadChestRewardTaskFlow(item.iconName, item.quantity.ToString(), squad.GetPosition(), HUDController.GetCenterPosition(), initialCenterPos, CameraControllerProxy.Instance.GetLayerManager().popupsPanel), "Combat");
        }
    }

    /// <summary>
    /// Looks up the opponent army unit by id and turns its chest reward into display info.
    /// </summary>
    private ItemInfo GetChestRewardInfo(int chestId)
    {
        Calnorex.Game.Models.Armies.EnemyUnit chestUnit = MissionData.OpponentArmy.GetUnitById(chestId);
        return ItemFacade.GetItemTradeValueInfo(chestUnit.ChestReward);
    }
    #endregion

    #region Squad info popup
    /// <summary>
    /// Closes any open info popup first. The user's hero during deployment gets the editable hero
    /// popup, whose apply and close both refresh the hero squad. An enemy hero, or any hero after
    /// deployment, gets the read-only opponent popup, and other units get a character card.
    /// </summary>
    public void ShowSquadInfo(CombatSquad squad)
    {
        CloseSquadInfo();

        if (squad.IsHero)
        {
            if (squad.IsUserTeam && InDeployingStates)
            {
                squadInfoPopup = popupManager.Create<HeroPopup>("Hero/HeroPopup");
                ((HeroPopup)squadInfoPopup).OnApply = UpdateUserHero;
                squadInfoPopup.OnClosed = UpdateUserHero;
            }
            else
            {
                squadInfoPopup = popupManager.Create<OpponentHeroPopup>("Hero/OpponentHeroPopup");
                squadInfoPopup.OnClosed = HandleHeroInfoClosed;
                ((OpponentHeroPopup)squadInfoPopup).SetOpponentHeroInfo(squad.SquadUnit);
            }
        }
        else
        {
            ViewDefinition viewDefinition = ItemFacade.GetViewDefinition(squad.SquadUnit.Definition.Code);
            UnitCardModel cardModel = new UnitCardModel(squad.SquadUnit.Definition, viewDefinition, squad.SquadUnit.Level, squad.View.TeamColor, squad.SquadUnit.Equipments, squad.SquadUnit.Customization, ButtonType.Deploy, StockableCardMode.Info);
            squadInfoPopup = CharacterInfoPopup.Create(cardModel);
        }

        popupManager.Show(squadInfoPopup);
    }

    public void CloseSquadInfo()
    {
        if (squadInfoPopup != null)
        {
            squadInfoPopup.Remove();
            squadInfoPopup = null;
        }
    }

    private void UpdateUserHero()
    {
        HUDController.Show();

        UpdateUserShogun();
    }

    private void HandleHeroInfoClosed()
    {
        HUDController.Show();
    }
    #endregion

    #region Sever communications
    /// <summary>
    /// A mission code takes precedence over multiplayer. Nothing is sent for other combats or when
    /// the server is ignored.
    /// </summary>
    private void SendStartMissionCommand()
    {
        if (!IgnoreServer)
        {
            if (MissionData.MissionCode != null)
            {
                combatFacade.StartMission(MissionData.MissionCode.Value, userArmy);
            }
            else if (MultiplayerCombat)
            {
                arenaFacade.StartArena(MissionData.OpponentPlayer, userArmy);
            }
        }
    }

    /// <summary>
    /// Marks the finish as sent even when the server is skipped. It reports the result, survivors,
    /// spells, chest ids and hero XP ids to the mission or arena endpoint, or saves the defense
    /// unless the deployment was abandoned. It returns any "MissionReward" items in the response,
    /// otherwise an empty list.
    /// </summary>
    private List<Calnorex.Commons.Facades.Items.ItemInfo> SendFinishMissionCommand(bool abandoned)
    {
        OperationResult result = null;

        finishCommandSent = true;

        if (!IgnoreServer)
        {
            combatResult = !abandoned ? GetCombatEndResult() : CombatResult.LOST_BY_QUIT;

            List<int> playerSurvivors = GetSurvivorsIds(User);
            // When rules skip the battle, no opponent survivors are reported, and if the user's
            // hero was deployed with visible XP, every opponent team unit id counts as granting
            // hero XP.
            List<int> opponentSurvivors = !Calnorex.Game.Combat.Rule.CombatRulesManager.IgnoreBattle ? GetSurvivorsIds(Opponent) : new List<int>();

            if (Calnorex.Game.Combat.Rule.CombatRulesManager.IgnoreBattle && UserHasShogunDeployed)
            {
                if (!IsCustomCombat || !CustomCombatDef.HideHeroXP)
                {
                    collectedShogunXPIds = Opponent.Team.GetUnitIds();
                }
            }

            combatTracking.TrackCombatStrategy();

            if (MissionData.MissionCode != null)
            {
                // DuplicateReward is requested only when the user chose to watch the video.
                OperationFlag[] flags = !mustShowVideo ? new OperationFlag[] { } : new OperationFlag[] { OperationFlag.DuplicateReward };
                result = combatFacade.FinishMission(MissionData.MissionCode.Value, userArmy, MissionData.OpponentArmy, combatSeed, combatResult, usedSpells, playerSurvivors, opponentSurvivors, collectedRewardsIds, collectedShogunXPIds, combatEvents, flags);
            }
            else if (MissionData.Multiplayer)
            {
                result = arenaFacade.FinishArena(MissionData.OpponentPlayer, userArmy, combatResult, usedProtectionAmulet, usedSpells, playerSurvivors, opponentSurvivors, collectedShogunXPIds, combatEvents);
            }
            else if (MissionData.DeployingDefense && !abandoned)
            {
                result = arenaFacade.SetDefense(userArmy);
            }
        }

        if (result != null)
        {
            if (result.Contains("MissionReward"))
            {
                return new List<Calnorex.Commons.Facades.Items.ItemInfo>(ItemFacade.GetRewardsItemInfos(result.Get<IEnumerable<ITradeValue>>("MissionReward"), null));
            }
        }

        return new List<Calnorex.Commons.Facades.Items.ItemInfo>();
    }

    private CombatResult GetCombatEndResult()
    {
        return userWon ? CombatResult.WON : CombatResult.LOST_BY_ELIMINATION;
    }

    /// <summary>
    /// Living units without an id are left out.
    /// </summary>
    private List<int> GetSurvivorsIds(CombatPlayer player)
    {
        List<Calnorex.Game.Models.Units.Unit> survivors = player.GetLivingUnits();
        List<int> survivorsIds = new List<int>();

        foreach (Calnorex.Game.Models.Units.Unit unit in survivors)
        {
            if (unit.Id != null)
            {
                survivorsIds.Add(unit.Id.Value);
            }
        }

        return survivorsIds;
    }

    /// <summary>
    /// Null for a null id or when no unit carries it.
    /// </summary>
    public Calnorex.Game.Models.Units.Unit GetUnitById(int? id)
    {
        if (id != null)
        {
            foreach (Calnorex.Game.Models.Units.Unit unit in Units)
            {
                if (unit.Id != null)
                {
                    if (unit.Id.Value == id.Value)
                    {
                        return unit;
                    }
                }
            }
        }

        return null;
    }
    #endregion

    #region Pauses
    /// <summary>
    /// Opens a single pause popup on top after the application resumes. It also sets the HUD
    /// autocombat display back to its initial value and applies the current combat speed again.
    /// </summary>
    private void OnApplicationResumed(object sender, EventArgs args)
    {
        if (pausePopup == null)
        {
            HUDController.SetAutoCombatState(initialAutoCombat);
            SetCombatSpeed(combatSpeed);

            pausePopup = popupManager.Create<PausePopup>("PausePopup");
            pausePopup.OnClosedEvent.AddHandler(OnPausePopupClosed);
            popupManager.Show(pausePopup, Calnorex.Commons.Popups.PopupShowOption.OnTop);
        }
    }

    private void OnPausePopupClosed(object sender, EventArgs e)
    {
        pausePopup = null;
    }

    private void RemoveCharPopups()
    {
        if (HUDController != null)
        {
            HUDController.RemoveCharacterSelectorPopup();
        }
    }
    #endregion

    #region Remove
    /// <summary>
    /// Cleanup when this actor is removed: drops the resume subscription, the pause popup and any
    /// info or character selector popups.
    /// </summary>
    protected override void Removing()
    {
        base.Removing();

        if (applicationManager != null)
        {
            applicationManager.applicationResumed -= OnApplicationResumed;
        }

        if (pausePopup != null)
        {
            pausePopup.Remove();
            pausePopup = null;
        }

        CloseSquadInfo();
        RemoveCharPopups();
    }
    #endregion
}
