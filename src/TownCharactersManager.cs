/*
 * Manages the town's walking characters: constructors that work on buildings, and units walking
 * into the war temple. Init takes the waypoints manager from the current TownWorld and waits one
 * frame at a time until it is initialized. It then creates the configured number of idle
 * constructors and assigns constructors to buildings already mid-upgrade. Constructors live in one
 * growing list and are reused when free. Units sent to the war temple are tracked with their
 * walking task, and each update removes finished units and closes the temple door once none are
 * left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Actors.Triggers;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Facades.Characters;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Items;

/// <summary>
/// This class is responsible for:
/// - Creating the constructors for this village
/// - Setting the starting characters states
/// 
/// It also accepts events to trigger the characters that are walking around
/// </summary>
public class TownCharactersManager : UpdateableActor
{
    /// <summary>
    /// Item code given to ItemViewFactory to build a constructor view.
    /// </summary>
    private const int CONSTRUCTOR_CODE = 5104;
    public const int TOTAL_CONSTRUCTORS_COUNTER = 5050;
    private const string WALK_TO_WAR_TEMPLE_TASK = "WalkDojoUnitToWarTemple";

    protected WaypointsManager waypointsManager;

    [Inject]
    private GameItemFacade ItemFacade { get; set; }

    [Inject]
    private CounterFacade CounterFacade { get; set; }

    [Inject]
    private ItemViewFactory ItemViewFactory { get; set; }

    [Inject]
    private WorldSwitcher WorldSwitcher { get; set; }

    [Inject]
    private TaskConfiguredManager TaskConfiguredManager { get; set; }

    [Inject]
    private CharacterFacade CharacterFacade { get; set; }

    //--------------------------------------------------------------
    //
    //  Fields
    //
    //--------------------------------------------------------------

    private List<ConstructorController> constructors;

    /// <summary>
    /// Maps each unit to its walking task; the door stays open while this holds any entry.
    /// </summary>
    private Dictionary<ActorController, TaskStatus> walkingToWarTemple;

    //--------------------------------------------------------------
    //
    //  Builder
    //
    //--------------------------------------------------------------

    public TownCharactersManager()
    {
        walkingToWarTemple = new Dictionary<ActorController, TaskStatus>();
    }

    //--------------------------------------------------------------
    //
    //  Init
    //
    //--------------------------------------------------------------

    protected override void Init()
    {
        base.Init();

        // Throws InvalidCastException if the current world is not a TownWorld.
        waypointsManager = ((TownWorld) WorldSwitcher.CurrentWorld).Waypoints;
        StartCoroutine(WaitForWaypointsInit());
    }

    private IEnumerator WaitForWaypointsInit()
    {
        while (!waypointsManager.Initialized)
            yield return null;

        InitializeConstructors();
    }

    private void InitializeConstructors()
    {
        // The list exists only from here on, so CreateExtraConstructor and StartConstructing must
        // not run before the waypoints are ready.
        constructors = new List<ConstructorController>();

        var totalConstructors = CharacterFacade.GetTotalConstructors();
        // Example: three from GetTotalConstructors gives three idle constructors, which the
        // working-building step below reuses before it creates any more.
        for (int i = 0; i < totalConstructors; i++)
            CreateExtraConstructor();

        // Creates any constructor that need to be
        // placed to a level up task in process
        SetWorkingConstructors("workable", new[] { "UpgradeReady" });
    }

    private void SetWorkingConstructors(string constructingTag, string[] constructingStates)
    {
        IList<Item> items = ItemFacade.GetItemsWithViewTag(constructingTag);

        foreach (Item item in items)
        {
            var itemStateName = ItemFacade.GetCurrentStateName(item);

            foreach (var constructingState in constructingStates)
            {
                // This is a substring test, so any state name containing a listed state counts.
                // The break ends the state loop, so each building is started at most once.
                if (itemStateName.Contains(constructingState))
                {
                    // Items without a controller are skipped; a controller of another type would
                    // make this cast throw.
                    var building = (FortressItemController) ItemControllersMap.Instance.GetItemController(item.Id);
                    if (building != null)
                    {
                        StartConstructing(building);
                        break;
                    }
                }
            }
        }
    }

    //--------------------------------------------------------------
    //
    //  Constructors
    //
    //--------------------------------------------------------------

    public ConstructorController CreateExtraConstructor()
    {
        var contructor = CreateConstructor();
        contructor.TryGoToIdleSpot();

        constructors.Add(contructor);

        return contructor;
    }

    private ConstructorController CreateWorkingConstructor(FortressItemController building)
    {
        var contructor = CreateConstructor();
        contructor.StartConstructing(building);

        constructors.Add(contructor);

        return contructor;
    }

    /// <summary>
    /// Every constructor is built at grid index (0,0) and parented under ItemsRootController, the
    /// root that TownWorld shows and hides with the town.
    /// </summary>
    private ConstructorController CreateConstructor()
    {
        var indexFactory = new Index2(0, 0);
        var constructor = ItemViewFactory.CreateViewByCode(CONSTRUCTOR_CODE, indexFactory, null, null) as ConstructorController;

        constructor.transform.parent = ItemsRootController.Instance.transform;
        return constructor;
    }

    /// <summary>
    /// The pool only grows: with two constructors both busy, a third building gets a newly created
    /// one that stays in the list afterward.
    /// </summary>
    public void StartConstructing(FortressItemController building)
    {
        ConstructorController constructor = GetFreeConstructor();

        if (constructor == null)
            CreateWorkingConstructor(building);
        else
            constructor.StartConstructing(building);
    }

    /// <summary>
    /// Returns the first constructor in creation order that is not constructing, or null when all
    /// are busy.
    /// </summary>
    private ConstructorController GetFreeConstructor()
    {
        foreach (var constructor in constructors)
            if (!constructor.Constructing)
                return constructor;

        return null;
    }

    public void SendUnitToWarTemple(ActorController unit, string waypointsGroupId)
    {
        // Builds the path from the unit's current position to the end of the named waypoint group.
        SendUnitToWarTemple(unit, waypointsManager.GetSimplePathToEnd(unit.GetPosition(), waypointsGroupId));
    }

    /// <summary>
    /// Opens the temple door, starts the configured walk task toward the EntranceFX anchor and
    /// records its status. Sending a unit that is already tracked replaces its earlier task in the
    /// map.
    /// </summary>
    public void SendUnitToWarTemple(ActorController unit, List<WaypointView> waypoints)
    {
        WarTempleController warTemple = GetWarTemple();

        Transform door = warTemple.viewController.GetAnchor("Door");
        door.gameObject.SetActive(true);

        Transform entrancePosition = warTemple.viewController.GetAnchor("EntranceFX");
        TaskStatus walkingTask = TaskConfiguredManager.Execute(WALK_TO_WAR_TEMPLE_TASK,
																new
																{
																	Parent = ItemsRootController.Instance.transform,
																	Unit = unit,
																	Waypoints = waypoints.ToArray(),
																	Destination = entrancePosition.position
																},
																WorldSwitcher.CurrentWorldId);

        walkingToWarTemple[unit] = walkingTask;
    }

    private void CloseWarTempleDoor()
    {
        WarTempleController warTemple = GetWarTemple();

        Transform door = warTemple.viewController.GetAnchor("Door");
        door.gameObject.SetActive(false);
    }

    private WarTempleController GetWarTemple()
    {
        IList<Item> items = ItemFacade.GetItemsWithViewTag("warTemple");
        // Requires at least one item tagged warTemple, and uses the first one.
        return (WarTempleController) ItemControllersMap.Instance.GetItemController(items[0].Id);
    }

    //--------------------------------------------------------------
    //
    //  Base Methods
    //
    //--------------------------------------------------------------

    private void CheckCloseWarTempleDoor()
    {
        if (walkingToWarTemple.Count > 0)
        {
            // Removals are collected first because the dictionary cannot be changed while its keys
            // are being enumerated.
            List<ActorController> removes = new List<ActorController>();

            foreach (ActorController unit in walkingToWarTemple.Keys)
            {
                TaskStatus walkingTask = walkingToWarTemple[unit];
                if (walkingTask == null || walkingTask.Completed)
                    removes.Add(unit);
            }

            while (removes.Count > 0)
            {
                ActorController unit = removes[0];
                walkingToWarTemple.Remove(unit);
                removes.Remove(unit);
                // A null task counts as done; each finished unit is dropped from tracking before
                // its Remove is called.
                unit.Remove();
            }

            // The door closes only on the update where the last tracked unit finishes, not while
            // the map is already empty.
            if (walkingToWarTemple.Count == 0)
                CloseWarTempleDoor();
        }
    }

    protected override void Updating()
    {
        base.Updating();
        CheckCloseWarTempleDoor();
    }
}
