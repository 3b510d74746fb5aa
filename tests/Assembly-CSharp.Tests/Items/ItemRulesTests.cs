/*
 * Exercises the item rules of the small town that TownTest builds: locked and unlocked
 * interactions, the farm's upgrade chain and its gem costs, timed state changes, tile placement,
 * path orientations and the anchors handed to characters at a building. Each test starts from the
 * fixture's fresh context, grid 1 and ten gems, places items with Place, and then drives the
 * facades, services and managers taken from that context by id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Calnorex.Commons.Daemons.Timers;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Items;
using Calnorex.Commons.Events.States;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.PathFinding;
using Calnorex.Commons.PathFinding.Cost.Implentation;
using Calnorex.Commons.PathFinding.Heuristic.Implementation;
using Calnorex.Commons.PathFinding.Map.Implementation;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Messenger;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Items
{
	/// <summary>
	/// Inherits the fixture's context, its gems and its definitions of the town hall, farm and
	/// level-2 farm.
	/// </summary>
	public class ItemRulesTests : TownTest
	{
		private const int TownHallId = 1;
		private const int FarmId = 2;

		/// <summary>
		/// Reads the name of the state last recorded by the item's stateful capability, such as
		/// "Producing".
		/// </summary>
		private static string StateOf(Item item)
		{
			return item.GetCapability<IStateful>().LastKnownState.Name;
		}

		[Fact]
		public void AnInteractionThatTheLockRefusesReturnsALockedResult()
		{
			// Only the town hall's tag and its "level" counter matter to the farm's upgrade lock;
			// here that counter has not been raised to 1.
			Item townHall = Place(TownHallId, TownHall, 0, 0, 1, DateTime.Now);
			Item farm = Place(FarmId, Farm, 5, 5, 1, DateTime.Now);
			GameItemFacade facade = context.GetObject<GameItemFacade>("itemFacade");

			InteractResult result = facade.TryInteract(FarmId, "upgrade");

			Assert.False(result.Success);
			LockedResult locked = Assert.IsType<LockedResult>(result.CanInteractResult);
			// The farm's lock holds a single condition: every "townhall" item on grid 1 must have
			// a "level" counter of at least 1.
			var condition = Assert.IsType<StateCounterUnlockCondition>(Assert.Single(locked.UnaccomplishedConditions));
			Assert.Equal("level", condition.Counter);
			// The refused upgrade took nothing, so the gems are still at their starting 10 and the
			// farm stays in Producing.
			Assert.Equal(10, gems.Amount);
			Assert.Equal("Producing", StateOf(farm));

			// Once the town hall has its level, the same upgrade can be done.
			townHall.GetCapability<IStateful>().Counters.SetValue("level", 1);
			Assert.True(facade.CanInteract(FarmId, "upgrade").Success);
		}

		[Fact]
		public void AnUpgradeTakesItsCostAndChangesTheItemsStateAndLevel()
		{
			// Raising the town hall's level to 1 at once opens the farm's upgrade lock for the
			// rest of this test.
			Place(TownHallId, TownHall, 0, 0, 1, DateTime.Now).GetCapability<IStateful>().Counters.SetValue("level", 1);
			Item farm = Place(FarmId, Farm, 5, 5, 1, DateTime.Now);
			IStateService states = context.GetObject<IStateService>("stateService");
			var transformed = new List<TransformItemEventArgs>();
			// Handlers are keyed by the item's id, so only the farm's transformation is recorded.
			context.GetObject<BasicEventManager>("basicEventManager").AddHandler<TransformItemEventArgs>((sender, e) => transformed.Add(e), FarmId);

			// Each PerformAction result is kept because the farm's item can be replaced by a
			// different object.
			farm = states.PerformAction(farm, "upgrade");
			// Upgrade costs 4 gems: 10 - 4 = 6.
			Assert.Equal(6, gems.Amount);
			Assert.Equal("Upgrading", StateOf(farm));

			farm = states.PerformAction(farm, "accelerate");
			// Accelerate costs 2 more: 6 - 2 = 4, and skips the hour-long wait.
			Assert.Equal(4, gems.Amount);
			Assert.Equal("UpgradeReady", StateOf(farm));

			// Pressing UpgradeReady adds 1 to "level" and leads to the Level state, which turns
			// the farm into the FarmLevel2 item.
			farm = states.PerformAction(farm, "press");
			Assert.Equal(FarmLevel2, farm.Code);
			Assert.Equal("Producing", StateOf(farm));
			Assert.Equal(1, farm.GetCapability<IStateful>().Counters.GetValue("level"));
			// The new item must replace the old one both in the item service and on the grid; at
			// (5,5) the 2x2 farm covers tile (6,6).
			Assert.Same(farm, context.GetObject<IItemService>("itemService").GetItem(FarmId));
			Assert.Same(farm, context.GetObject<IGridService>("gridService").GetGrid(1).GetFirstItemAt(6, 6));
			Assert.Equal(FarmLevel2, Assert.Single(transformed).ToItem.Code);
			Assert.Equal(2, context.GetObject<GameItemFacade>("itemFacade").GetCurrentLevelUpgrade(FarmId));
		}

		[Fact]
		public void AProducersTimerMakesItReadyAfterItsTime()
		{
			DateTime readyAt = DateTime.Now.AddMilliseconds(400);
			// The state's start is set 60 seconds before readyAt, so the one-minute Producing
			// timer ends about 400 ms from now.
			Item farm = Place(FarmId, Farm, 5, 5, 1, readyAt.AddSeconds(-60));
			var changes = new List<ChangeStateEventArgs>();
			context.GetObject<BasicEventManager>("basicEventManager").AddHandler<ChangeStateEventArgs>((sender, e) => changes.Add(e), FarmId);
			TimerManager timers = context.GetObject<TimerManager>("timerManager");

			// At this point only about 59.6 seconds have passed, so no timer fires and no change
			// event is raised.
			timers.CheckTimers();
			Assert.Equal("Producing", StateOf(farm));
			Assert.Empty(changes);

			// Waits until the real clock is past readyAt, because the timers are checked against
			// the current time.
			while (DateTime.Now <= readyAt)
			{
				Thread.Sleep(50);
			}
			timers.CheckTimers();

			Assert.Equal("Ready", Assert.Single(changes).NewState.Name);
			Assert.Equal("Ready", StateOf(context.GetObject<IItemService>("itemService").GetItem(FarmId)));
		}

		[Fact]
		public void AnItemFitsOnlyOnFreeTilesOfTheGridsArea()
		{
			Place(TownHallId, TownHall, 0, 0, 1, DateTime.Now);
			IGridService grids = context.GetObject<IGridService>("gridService");

			// The town hall's 2x2 footprint at (0,0) covers tiles up to (1,1), so a farm at (1,1)
			// overlaps it while one at (2,0) does not.
			Assert.False(grids.CanBePlacedAt(Farm, new TilePosition(1, 1)));
			Assert.True(grids.CanBePlacedAt(Farm, new TilePosition(2, 0)));
			// At (19,19) the 2x2 farm would run past the 20x20 grid.
			Assert.False(grids.CanBePlacedAt(Farm, new TilePosition(19, 19)));
			// Moving the town hall onto tiles that overlap only its own footprint is allowed.
			Assert.True(grids.CanMoveItemAt(TownHallId, new TilePosition(1, 1)));
		}

		[Fact]
		public void APathsDiagonalStepsFaceBetweenTheEastOrWestAndTheSouthOfTheirAxes()
		{
			var map = new DefaultMap(context.GetObject<IGridService>("gridService").GetGrid(1).Dimension);
			// The map serves as both the walkable map and the neighbour source, and it is sized to
			// grid 1.
			var pathfinder = new AStarPathfinder(new ManhattanAStarHeuristic(), map, new DefaultAStarCostCalculator(), map, null);

			// East is +x and South is +y, as the straight steps face.
			Assert.Equal(Orientation.SouthEast, pathfinder.FindPath(new TilePosition(5, 5), new TilePosition(7, 7), null)[2].orientation);
			// Going west while going south gives SouthWest, so the x direction is read separately
			// from y.
			Assert.Equal(Orientation.SouthWest, pathfinder.FindPath(new TilePosition(7, 5), new TilePosition(5, 7), null)[2].orientation);
			Assert.Equal(Orientation.South, pathfinder.FindPath(new TilePosition(5, 5), new TilePosition(5, 7), null)[2].orientation);
		}

		[Fact]
		public void EachCharacterSentToABuildingGetsAnAnchorOfItsOwnAmongThoseOfTheUnitsItMade()
		{
			Place(FarmId, Farm, 5, 5, 1, DateTime.Now);
			// Gives the farm's code the view name "Dojo", which is the ViewName both managers
			// filter on.
			SettingsModel.Instance.AddSettings(new ViewSettings(new Dictionary<int, ViewDefinition> { { Farm, new ViewDefinition(Farm, "Dojo", null, 1, null, null, null, null, false, 1, null, null) } }, new Dictionary<string, ViewStatDefinition>()));
			// The characters take their collaborators from the context as they are made.
			Load("<context><object id='messengerManager' class='Calnorex.Game.Messenger.MessengerManager'/>" +
				"<object id='taskConfiguredManager' class='Calnorex.Commons.Tasks.TaskConfiguredManager'/><object id='worldSwitcher' class='WorldSwitcher'/></context>");
			MessengerManager messenger = context.GetObject<MessengerManager>("messengerManager");
			GameItemFacade items = context.GetObject<GameItemFacade>("itemFacade");
			var dojos = new CharacterAssignationDojoManager { Messenger = messenger, ItemFacade = items, ViewName = "Dojo" };
			var anchors = new CharacterAssignationAnchorManager { Messenger = messenger, ItemFacade = items, DojoManager = dojos, ViewName = "Dojo" };
			dojos.Init();
			anchors.Init();
			// The controller carries FarmId; its view's children "2-1" and "2-2" are the anchors
			// the managers find.
			var dojo = new GameObject("Dojo").AddComponent<UnitsProducerController>();
			dojo.SetId(FarmId);
			dojo.viewController = new GameObject("View").AddComponent<ActorViewController>();
			new GameObject("2-1").transform.parent = dojo.viewController.transform;
			new GameObject("2-2").transform.parent = dojo.viewController.transform;
			// Announces that the building produced two units, which lets the dojo manager take two
			// characters.
			messenger.DispatchMessage(new Message(MessageType.ProduceUnits, dojo, new Dictionary<string, object> { { "quantity", 2 } }));

			var first = new GameObject("Samurai").AddComponent<CharacterActorController>();
			var second = new GameObject("Samurai").AddComponent<CharacterActorController>();
			// Each character must first be assigned to the dojo before it can receive an anchor
			// there.
			dojos.Assign(first);
			dojos.Assign(second);

			// Anchors are handed out one per character, in the order of the view's children.
			Assert.Equal("2-1", anchors.Assign(first).name);
			Assert.Equal("2-2", anchors.Assign(second).name);
			// Two characters have taken both anchors, so none is left.
			Assert.False(anchors.HasItemAvailable());
		}
	}
}
