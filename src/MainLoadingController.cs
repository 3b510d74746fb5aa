using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Services.Switches;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Loading;

/// <summary>
/// Drives the main loading scene: builds the context and loads the game behind the main menu,
/// in the order the tasks need each other, then shows the menu, whose Play loads the first
/// world (the intro, when it is due, or the town).
/// </summary>
public class MainLoadingController : Actor
{
    private const string PROPERTIES = "properties";
    private const string PROFILE = "profile";
    private const string CONFIG_LOG = "configLog";
    private const string QUALITY = "quality";
    private const string CONTEXT = "context";
    private const string SETTINGS = "settings";
    private const string SKINS = "skins";
    private const string MOCK_HTTP = "mockHttp";
    private const string LOGIN = "login";
    private const string INIT = "init";
    private const string UPGRADE_SETTINGS = "upgradeSettings";
    private const string NEW_VERSION = "newVersion";
    private const string INCIDENTS = "incidents";
    private const string MESSAGE_BROKER = "messageBroker";
    private const string DAEMONS = "daemons";
    private const string TIME_SPAWNS = "timeSpawns";
    private const string NOTICES = "notices";
    private const string BILLING = "billing";
    private const string SUMMON_BALLS = "summonBalls";
    private const string NOTIFICATIONS = "notifications";
    private const string SESSION = "session";
    private const string GAMING_NETWORK = "gamingNetwork";
    private const string LEVEL = "level";
    private const string WORLD = "world";

    private MainMenuController mainMenu;

    /// <summary>
    /// The context does not exist yet: this actor builds it.
    /// </summary>
    public override bool RequiresContext
    {
        get { return false; }
    }

    protected override void Init()
    {
        mainMenu = FindObjectOfType<MainMenuController>();

        var loader = new GameLoadingTaskContainer(OnLoadingComplete);

        // The configuration tasks count once per process: after the first scene ran them they
        // weigh nothing.
        loader.AddTask(PROPERTIES, new GameLocalPropertiesLoadingTask());
        loader.AddTask(PROFILE, new GameProfileLoadingTask()).AddDependencies(PROPERTIES);
        loader.AddTask(CONFIG_LOG, new GameConfigLogLoadingTask()).AddDependencies(PROFILE);
        loader.AddTask(QUALITY, new QualityLoadingTask()).AddDependencies(PROFILE);
        loader.AddTask(CONTEXT, new GameContextLoadingTask()).AddDependencies(CONFIG_LOG);
        loader.AddTask(SETTINGS, new GameSettingsLoadingTask()).AddDependencies(CONTEXT);
        loader.AddTask(SKINS, new GameUISkinsLoadingTask()).AddDependencies(CONTEXT);

        // The mocks stand in for the server before anything calls it.
        loader.AddTask(MOCK_HTTP, new MockHttpLoadingTask()).AddDependencies(CONTEXT);
        loader.AddTask(LOGIN, new PendingLoginLoadingTask()).AddDependencies(SETTINGS, MOCK_HTTP);
        loader.AddTask(INIT, new GameInitLoadingTask()).AddDependencies(LOGIN);

        // What needs the user's world, which Init brings.
        string[] afterInit = {
            UPGRADE_SETTINGS, NEW_VERSION, INCIDENTS, MESSAGE_BROKER, DAEMONS, TIME_SPAWNS,
            NOTICES, BILLING, SUMMON_BALLS, NOTIFICATIONS, SESSION, GAMING_NETWORK
        };
        loader.AddTask(UPGRADE_SETTINGS, new GameUpgradeSettingsLoadingTask()).AddDependencies(INIT);
        loader.AddTask(NEW_VERSION, new NewVersionLoadingTask()).AddDependencies(INIT);
        loader.AddTask(INCIDENTS, new IncidentsLoadingTask()).AddDependencies(INIT);
        loader.AddTask(MESSAGE_BROKER, new MessageBrokerLoadingTask()).AddDependencies(INIT);
        loader.AddTask(DAEMONS, new DaemonsLoadingTask()).AddDependencies(INIT);
        loader.AddTask(TIME_SPAWNS, new InitTimeSpawnsLoadingTask()).AddDependencies(INIT);
        loader.AddTask(NOTICES, new GetNoticesLoadingTask()).AddDependencies(INIT);
        loader.AddTask(BILLING, new InitBillingLoadingTask()).AddDependencies(INIT);
        loader.AddTask(SUMMON_BALLS, new InitSummonBallsLoadingTask()).AddDependencies(INIT);
        loader.AddTask(NOTIFICATIONS, new NotificationsLoadingTask()).AddDependencies(INIT);
        loader.AddTask(SESSION, new StartSessionLoadingTask()).AddDependencies(INIT);
        loader.AddTask(GAMING_NETWORK, new LoginGamingNetworkLoadingTask()).AddDependencies(INIT);

        // The first world's scene loads behind the menu once the rest is ready.
        loader.AddTask(LEVEL, new LoadLevelLoadingTask()).AddDependencies(afterInit);

        loader.Start();
    }

    private void OnLoadingComplete()
    {
        log.Info("Game loaded, waiting for Play");
        mainMenu.OnPlay = OnPlay;
        mainMenu.Show();
    }

    private void OnPlay()
    {
        mainMenu.Hide();

        var worldLoader = new GameLoadingTaskContainer(OnWorldLoaded);
        // The test fight mode starts straight into its fight, and quits when it ends.
        if (Context.Instance.GetObject<FightModeFacade>("fightModeFacade").IsModeEnabled())
        {
            worldLoader.AddTask(WORLD, new TestFightModeLoadingTask());
        }
        // The training arena, likewise, with the switch "test.trainingMode".
        else if (Context.Instance.GetObject<ISwitchService>("switchService").IsEnabled("test.trainingMode"))
        {
            worldLoader.AddTask(WORLD, new TrainingModeLoadingTask());
        }
        else if (ShowIntroTask.ShouldShowIntro())
        {
            worldLoader.AddTask(WORLD, new ShowIntroTask());
        }
        else
        {
            worldLoader.AddTask(WORLD, new LoadWorldLoadingTask(GameMode.Town.Name));
        }
        worldLoader.Start();
    }

    /// <summary>
    /// The menu is done with: the world's HUD takes the back key from here on.
    /// </summary>
    private void OnWorldLoaded()
    {
        log.Info("First world loaded");
        mainMenu.Remove();
    }
}
