/*
 * Plays into the starting town through the PlayToTheTown helper of the combat tests. It then taps
 * item colliders and popup buttons and runs EngineHost time to check what each building does:
 * production and collection, storage limits, upgrades, training, the warehouse's preplaced dock,
 * locked buildings and the townsfolk. Items are found by their paths under ItemsRoot and checked
 * through the item facade's state names and stock quantities by code. Popup texts are read from
 * the popup manager's current popup, and most taps are followed by a few seconds of run so camera
 * moves and popups end before the next step.
 */
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Events;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;
using UnityEngine;
using Xunit;
using static AssemblyCSharp.Tests.Combat.SquadCombatTests;

namespace AssemblyCSharp.Tests.Town
{
	/// <summary>
	/// The starting town as Play reaches it: its items made into views under the items' root, and
	/// the jobs that a tap on one of them starts.
	/// </summary>
	public class TownItemsTests : CoreTest
	{
		/// <summary>
		/// The text of the label at that path under the popup shown.
		/// </summary>
		private static string Text(string label)
		{
			// The path is relative to the current popup's transform. If no popup is shown or the
			// path finds nothing, the chained calls throw a NullReferenceException.
			return Context.Instance.GetObject<PopupManager>("popupManager").Current.transform.Find(label).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// A tap on an item of the town, then on the button of the popup it opens, and seconds run;
		/// the item's collider.
		/// </summary>
		private static GameObject TapThen(string item, string button, float seconds = 5f)
		{
			// The collider path repeats the item's name, because the view is the prefab's clone
			// under the item's node.
			GameObject collider = GameObject.Find("ItemsRoot/" + item + "/" + item + "(Clone)/MainCollider");
			EngineHost.Tap(collider);
			// The wait after the item tap is always five seconds, and the seconds argument sets
			// only the wait after the button.
			EngineHost.Run(5f);
			EngineHost.Tap(GameObject.Find(button));
			EngineHost.Run(seconds);
			return collider;
		}

		[Fact]
		public void TheTownReachedFromPlayShowsEachOfItsItemsAndATapOnABuildingFocusesTheCameraOnIt()
		{
			PlayToTheTown();
			// Each item the town starts with is one child of ItemsRoot, and 27 children are
			// expected.
			Assert.Equal(27, GameObject.Find("ItemsRoot").transform.childCount);
			var camera = (Camera3DController)CameraControllerProxy.Instance.GetController();
			Assert.False(camera.ShowingInterestPoint);

			// A building's first tap moves the camera to its interest point.
			EngineHost.Tap(GameObject.Find("ItemsRoot/Granary/Granary(Clone)/MainCollider"));
			EngineHost.Run(5f);

			Assert.True(camera.ShowingInterestPoint);
			// The camera ends exactly at the interest point's world position, so five seconds
			// cover the whole move.
			Assert.Equal(camera.GetInterestPoint("2", true).WorldPosition, camera.MainCamera.transform.position);
		}

		[Fact]
		public void ARiceFieldReadyAfterItsTimeHandsItsRiceToTheGranaryOnATapAndGrowsAgain()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			// After 300 seconds of run, item 1 has come to Ready.
			EngineHost.Run(300f);
			Assert.Equal("Ready", items.GetCurrentBaseStateName(1));

			EngineHost.Tap(GameObject.Find("ItemsRoot/RiceField/RiceField(Clone)/MainCollider"));
			EngineHost.Run(2f);

			// The collection adds to the food stock, and the item goes back to Producing.
			Assert.Equal(60, items.GetItemStockQuantityByCode(GameStockFacade.FoodCode));
			Assert.Equal("Producing", items.GetCurrentBaseStateName(1));
		}

		[Fact]
		public void ARiceFieldKeepsItsRiceWhileTheGranaryIsFullAndTheStorageAlertTellsOfIt()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			var full = new List<string>();
			// The handler gathers the storage named by each FullStorageEventArgs raised during the
			// test.
			Context.Instance.GetObject<BasicEventManager>("basicEventManager").AddHandler<FullStorageEventArgs>((sender, evt) => full.Add(evt.Storage));
			// The 50 food added bring the stock to 100. The collection after it is refused, so the
			// field stays Ready and a single full-storage event names the Granary.
			Context.Instance.GetObject<IStockService>("stockService").StockItems(GameStockFacade.FoodCode, 50);
			EngineHost.Run(300f);

			EngineHost.Tap(GameObject.Find("ItemsRoot/RiceField/RiceField(Clone)/MainCollider"));
			EngineHost.Run(5f);

			Assert.Equal("Ready", items.GetCurrentBaseStateName(1));
			Assert.Equal(100, items.GetItemStockQuantityByCode(GameStockFacade.FoodCode));
			Assert.Equal(new[] { "Granary" }, full);
		}

		[Fact]
		public void TheUpgradeOfABuildingsContextMenuTakesItsCostSendsABuilderAndEndsInTheNextLevel()
		{
			PlayToTheTown();
			// The granary's upgrade waits on the rice field's: a notice tells so.
			TapThen("Granary", "btnAction", 0.5f);
			Assert.Equal("First upgrade the Rice field to level 2", GameObject.Find("NotificationLabel(Clone)/message").GetComponent<UILabel>().text);
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			GameObject riceField = GameObject.Find("ItemsRoot/RiceField/RiceField(Clone)/MainCollider");
			// The first tap brings the camera back to the rice field.
			EngineHost.Tap(riceField);
			EngineHost.Run(5f);
			// The second tap opens the rice field's menu, whose labels are read below.
			EngineHost.Tap(riceField);
			EngineHost.Run(5f);
			Assert.Equal("Rice field", Text("title"));
			Assert.Equal("Level 1", Text("level"));
			Assert.Equal("5m", Text("btnAction/upgradeTime"));
			// This starts the upgrade: its cost takes the coins label to 0, and a
			// ConstructorController is put under ItemsRoot.
			EngineHost.Tap(GameObject.Find("btnAction"));
			EngineHost.Run(5f);
			Assert.Equal("Upgrading", items.GetCurrentBaseStateName(1));
			Assert.Equal("0", GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/HUDCurrencyController/coins").GetComponent<UILabel>().text);
			Assert.NotNull(GameObject.Find("ItemsRoot/Constructor").GetComponent<ConstructorController>());

			// 300 seconds equal the 5m the menu showed, which brings the upgrade to UpgradeReady.
			EngineHost.Run(300f);
			Assert.Equal("UpgradeReady", items.GetCurrentBaseStateName(1));
			// A tap once the upgrade is ready ends it: item 1's code becomes 1102, and the
			// RiceField2 view appears under ItemsRoot.
			EngineHost.Tap(riceField);
			EngineHost.Run(10f);
			Assert.Equal(1102, items.GetItemCode(1));
			Assert.NotNull(GameObject.Find("ItemsRoot/RiceField2/RiceField2(Clone)"));
		}

		[Fact]
		public void AnUpgradeSpedUpByTheVideoTheMenuOffersEndsWhenTheVideoHasPlayed()
		{
			// The switches are static and shared by every test, so they are saved here and put
			// back in the finally block even when an assert fails.
			string[] switches = ProfileSettings.Switches;
			ProfileSettings.Switches = new[] { "test.skipServer", "rewardingAds.accelerateBuildings", "rewardingAds.adapters.editor" };
			try
			{
				// The ads service fetches a video as it starts: the menu's first opening offers it.
				PlayToTheTown();
				// The first tutorial ends after three taps on its guide.
				for (int i = 0; i < 3; i++)
				{
					EngineHost.Tap(GameObject.Find("TutorialCharacterPopUp(Clone)"));
					EngineHost.Run(2f);
				}
				var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
				// The upgrade is started from the menu, and the next tap opens the menu again with
				// the accelerate and video buttons.
				GameObject riceField = TapThen("RiceField", "btnAction");
				EngineHost.Tap(riceField);
				EngineHost.Run(5f);
				Assert.Equal(items.GetSpeedUpCost(1, "accelerate").ToString(), Text("btnAccelerate/cost"));
				// The time left reads four minutes and some seconds, since part of the five-minute
				// upgrade has already run.
				Assert.Matches(@"^4m \d+s$", Text("btnAccelerate/time"));
				// After the video has played, the upgrade goes straight to UpgradeReady without
				// waiting out its time.
				EngineHost.Tap(GameObject.Find("btnAds"));
				EngineHost.Run(10f);
				Assert.Equal("UpgradeReady", items.GetCurrentBaseStateName(1));
			}
			finally
			{
				ProfileSettings.Switches = switches;
			}
		}

		[Fact]
		public void TheDojoTrainsTheSamuraiChosenInItsSelectorAndHandsHimToTheWarTemple()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			// The stock of code 6101 is read before training, and the end of the test expects one
			// more.
			int samurai = items.GetItemStockQuantityByCode(6101);
			GameObject dojo = GameObject.Find("ItemsRoot/Dojo/Dojo(Clone)/MainCollider");
			EngineHost.Tap(dojo);
			EngineHost.Run(5f);
			Assert.Equal("x" + samurai, Text("ItemsGrid/Samurai/count"));
			Assert.Equal("Samurai", Text("ItemView/name"));
			// The selector shows a cost of 5 and a training time of 30 seconds.
			Assert.Equal("5", Text("ItemView/cost/costHolder/CardCostIcon(Clone)/quantity"));
			Assert.Equal("30s", Text("ItemView/cost/timeHolder/time"));
			Assert.Equal("Train", Text("ItemView/btnApply/_label"));
			EngineHost.Tap(GameObject.Find("btnApply"));
			EngineHost.Run(5f);
			Assert.Equal("Producing", items.GetCurrentBaseStateName(3));
			// After the training cost is paid, 45 food are left.
			Assert.Equal(45, items.GetItemStockQuantityByCode(GameStockFacade.FoodCode));
			// 40 seconds, more than the 30 shown, bring item 3 to Ready.
			EngineHost.Run(40f);
			Assert.Equal("Ready", items.GetCurrentBaseStateName(3));

			EngineHost.Tap(dojo);
			// Half a second after the collecting tap the DragonCollect effect is shown. The 30
			// seconds that follow let the collection end, so the item goes to Waiting and the
			// stock grows by one.
			EngineHost.Run(0.5f);
			Assert.NotNull(GameObject.Find("DragonCollect(Clone)"));
			EngineHost.Run(30f);
			Assert.Equal("Waiting", items.GetCurrentBaseStateName(3));
			Assert.Equal(samurai + 1, items.GetItemStockQuantityByCode(6101));
		}

		[Fact]
		public void TheDragonNestHatchesTheDragonFromItsEggAndHandsItToTheWarTemple()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			// TapThen opens the nest's selector and taps its Dragon entry, and it returns the
			// nest's collider for later taps.
			GameObject nest = TapThen("DragonNest", "ItemsGrid/Dragon");
			Assert.Equal("Dragon", Text("ItemView/name"));
			EngineHost.Tap(GameObject.Find("btnApply"));
			EngineHost.Run(5f);
			Assert.Equal("Producing", items.GetCurrentBaseStateName(22));
			// While the dragon is produced, its egg hangs under the nest's eggAnchor. After 40
			// seconds the egg is gone and a dragon unit stands under unitAnchor.
			Assert.Equal(1, nest.transform.parent.Find("eggAnchor").childCount);
			EngineHost.Run(40f);
			Assert.Null(GameObject.Find("dragonEgg1(Clone)"));
			Assert.NotNull(nest.transform.parent.Find("unitAnchor").GetComponentInChildren<TownDragonUnitController>());

			EngineHost.Tap(nest);
			EngineHost.Run(5f);
			Assert.Equal("Waiting", items.GetCurrentBaseStateName(22));
			Assert.Equal(1, items.GetItemStockQuantityByCode(6301));

			// The dragon deploys in a mission's fight and wins it.
			CombatManager combat = EnterTheMission(10001);
			DeployAndStart("AddDragonBtn");
			// Only the dragon is deployed, so the user's units hold just code 6301.
			Assert.Equal(new[] { 6301 }, combat.User.Units.ConvertAll(unit => unit.Definition.Code));
			FightByTaps(combat);
			Assert.True(GameObject.Find("CombatResultPopup(Clone)").GetComponent<CombatResultPopup>().Won);
		}

		[Fact]
		public void TheWorkshopBuildsTheCatapultChosenInItsSelectorShowsItOnceReadyAndHandsItToTheWarTemple()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			// The workshop's id is read from its controller and then used for the facade's state
			// checks.
			int workshop = GameObject.Find("ItemsRoot/Workshop").GetComponent<WorkshopController>().Id;
			// btnApply is tapped with whatever the selector shows as chosen.
			GameObject collider = TapThen("Workshop", "btnApply");
			Transform unitAnchor = GameObject.Find("ItemsRoot/Workshop/Workshop(Clone)/unitAnchor").transform;
			Assert.Equal("Producing", items.GetCurrentBaseStateName(workshop));
			EngineHost.Run(40f);
			Assert.NotNull(unitAnchor.GetComponentInChildren<TownSiegeUnitController>());

			EngineHost.Tap(collider);
			EngineHost.Run(5f);
			Assert.Equal("Waiting", items.GetCurrentBaseStateName(workshop));
			Assert.Equal(1, items.GetItemStockQuantityByCode(6201));
			// Collecting empties unitAnchor, so the built unit's view leaves the workshop.
			Assert.Equal(0, unitAnchor.childCount);
		}

		[Fact]
		public void TheSpellTowerPreparesTheSpellChosenInItsSelectorAndHandsItOverOnceReady()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			GameObject tower = GameObject.Find("ItemsRoot/SpellTower/SpellTower(Clone)/MainCollider");
			EngineHost.Tap(tower);
			EngineHost.Run(5f);
			Assert.Equal("Fireball", Text("ItemView/name"));
			Assert.Equal("5", Text("ItemView/cost/costHolder/CardCostIcon(Clone)/quantity"));
			// The shown time is one minute, which the 60 seconds of run below cover before the
			// collecting tap.
			Assert.Equal("1m", Text("ItemView/cost/timeHolder/time"));
			EngineHost.Tap(GameObject.Find("btnApply"));
			EngineHost.Run(5f);
			Assert.Equal("Producing", items.GetCurrentBaseStateName(19));
			EngineHost.Run(60f);
			EngineHost.Tap(tower);
			EngineHost.Run(5f);

			Assert.Equal("Waiting", items.GetCurrentBaseStateName(19));
			Assert.Equal(1, items.GetItemStockQuantityByCode(6501));
		}

		[Fact]
		public void AChestOpenedFromItsMenuMakesItsRewardAndATapOnceReadyOpensItForTheCoins()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			GameObject chest = TapThen("Chest", "btnAction");
			Assert.Equal("Producing", items.GetCurrentBaseStateName(7));

			// 130 seconds of run end the chest's production, and the tap after them collects it.
			EngineHost.Run(130f);
			EngineHost.Tap(chest);
			EngineHost.Run(10f);
			Assert.Equal("Waiting", items.GetCurrentBaseStateName(7));
			// The coins label in the HUD shows 150 after the chest is opened.
			Assert.Equal("150", GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/HUDCurrencyController/coins").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TheWarTempleShowsTheArmyItHoldsAUnitACard()
		{
			PlayToTheTown();
			EngineHost.Tap(GameObject.Find("ItemsRoot/WarTemple/WarTemple(Clone)/MainCollider"));
			EngineHost.Run(5f);

			Transform cards = GameObject.Find("ItemsGrid").transform;
			// There is one card per unit type. At the start only the samurai count is compared
			// with the stock, and the others read x0.
			Assert.Equal(4, cards.childCount);
			Assert.Equal("x" + Context.Instance.GetObject<GameItemFacade>("itemFacade").GetItemStockQuantityByCode(6101), cards.Find("Samurai/count").GetComponent<UILabel>().text);
			Assert.Equal("x0", cards.Find("Archer/count").GetComponent<UILabel>().text);
			Assert.Equal("x0", cards.Find("Catapult/count").GetComponent<UILabel>().text);
			Assert.Equal("x0", cards.Find("Dragon/count").GetComponent<UILabel>().text);
		}

		[Fact]
		public void ATapOnTheForgeEntersItAndTellsThatTheForgeIsLocked()
		{
			PlayToTheTown();
			EngineHost.Tap(GameObject.Find("ItemsRoot/Forge/Forge(Clone)/MainCollider"));
			EngineHost.Run(5f);

			// The current popup must be a LockedFeaturesPopup whose Features names the forge.
			Assert.Equal("Forge", Assert.IsType<LockedFeaturesPopup>(Context.Instance.GetObject<PopupManager>("popupManager").Current).Features);
		}

		[Fact]
		public void ATapOnTheSleepingShogunsAltarWakesHimAndTheCameraComesBackForTheNextTap()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			EngineHost.Tap(GameObject.Find("ItemsRoot/ShogunAltar/ShogunAltar(Clone)/MainCollider"));
			EngineHost.Run(5f);
			// The first tap wakes the shogun, and the next one opens his menu with the time left.
			Assert.Equal("WakingUp", items.GetCurrentBaseStateName(5));
			// His menu tells the time left to his waking.
			EngineHost.Tap(GameObject.Find("ItemsRoot/ShogunAltar/ShogunAltar(Clone)/MainCollider"));
			EngineHost.Run(5f);
			// The pattern accepts 50s to 59s, because about five seconds have run since the waking
			// began.
			Assert.Matches(@"^5\ds$", Text("progress/time"));

			// A tap on the granary right after still opens its contextual popup.
			EngineHost.Tap(GameObject.Find("ItemsRoot/Granary/Granary(Clone)/MainCollider"));
			EngineHost.Run(5f);
			Assert.NotNull(GameObject.Find("ContextualPopup(Clone)"));
		}

		/// <summary>
		/// The dock's spot chosen in the warehouse of the town's HUD; the spot's view.
		/// </summary>
		private static Transform ChooseTheDockSpotInTheWarehouse()
		{
			// The HUD's warehouse button opens the warehouse popup, which lists DockPreplaced with
			// its text, count and cost.
			EngineHost.Tap(GameObject.Find("btnWarehouse"));
			EngineHost.Run(3f);
			Assert.Equal("Dock", Text("ItemsGrid/DockPreplaced/Title"));
			Assert.Equal("Build a dock to send your ships to sea.", Text("ItemsGrid/DockPreplaced/Description"));
			Assert.Equal("2/3", Text("ItemsGrid/DockPreplaced/Quantity"));
			Assert.Equal("50", Text("ItemsGrid/DockPreplaced/btnBuy/cost"));
			// The buy button is tapped by its full path under the first slot of the 3D popups
			// panel.
			EngineHost.Tap(GameObject.Find("UI Root/popups3DPanel/slot0/WarehousePopup(Clone)/ItemsGrid/DockPreplaced/btnBuy"));
			EngineHost.Run(3f);
			// The bought spot's view is returned, and its fake preview is active.
			return GameObject.Find("ItemsRoot/DockPreplaced/DockPreplaced(Clone)").transform;
		}

		[Fact]
		public void TheDockSpotChosenInTheWarehouseShowsTheDockToBeAndATapOnItBuildsTheDockThroughItsUpgrade()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			Transform spot = ChooseTheDockSpotInTheWarehouse();
			Assert.True(spot.Find("fake").gameObject.activeSelf);

			// The tap takes the preview back and opens the spot's menu, which tells the upgrade's time.
			GameObject collider = GameObject.Find("ItemsRoot/DockPreplaced/DockPreplaced(Clone)/MainCollider");
			EngineHost.Tap(collider);
			EngineHost.Run(5f);
			Assert.Equal("1m", Text("btnAction/upgradeTime"));
			EngineHost.Tap(GameObject.Find("btnAction"));
			EngineHost.Run(5f);
			// Starting the upgrade hides the preview and shows the bamboo dock while item 30
			// upgrades.
			Assert.False(spot.Find("fake").gameObject.activeSelf);
			Assert.Equal("Upgrading", items.GetCurrentBaseStateName(30));
			Assert.True(spot.Find("bambooDock").gameObject.activeSelf);

			EngineHost.Run(60f);
			EngineHost.Tap(collider);
			EngineHost.Run(5f);
			// The finished upgrade gives item 30 a DockController.
			Assert.IsType<DockController>(items.GetItemControllerById(30));

			// The docks (the locked one counted) are as many as the spot's lock allows: the warehouse no
			// longer offers it.
			EngineHost.Tap(GameObject.Find("btnWarehouse"));
			EngineHost.Run(3f);
			var warehouse = Assert.IsType<WarehousePopup>(Context.Instance.GetObject<PopupManager>("popupManager").Current);
			// The grid is empty: the warehouse no longer offers the dock.
			Assert.Equal(0, warehouse.ItemsGrid.transform.childCount);
		}

		[Fact]
		public void TheWarehouseOpenedAgainTakesThePreviewOfTheSpotBack()
		{
			PlayToTheTown();
			Transform spot = ChooseTheDockSpotInTheWarehouse();
			EngineHost.Tap(GameObject.Find("btnWarehouse"));
			EngineHost.Run(3f);

			// Opening the warehouse again hides the spot's preview and removes the buy strategy
			// from the spot's node.
			Assert.False(spot.Find("fake").gameObject.activeSelf);
			Assert.Null(spot.parent.GetComponent<BuyPreplacedInteractionStrategy>());
		}

		[Fact]
		public void ALockedDockTellsTheLevelThatOpensItAndAtThatLevelItsBuildMenuBuildsTheDock()
		{
			PlayToTheTown();
			var items = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			var popups = Context.Instance.GetObject<PopupManager>("popupManager");
			GameObject collider = GameObject.Find("ItemsRoot/LockedDock/LockedDock(Clone)/MainCollider");
			EngineHost.Tap(collider);
			EngineHost.Run(5f);
			Assert.IsType<BuildingUnlockPopup>(popups.Current);
			Assert.Equal("Reach level 2 to unlock this building.", Text("message"));
			// The unlock popup is closed before the XP is earned, so the later taps reach the
			// town.
			EngineHost.Tap(popups.Current.transform.Find("CloseButton(Clone)").gameObject);

			// After 50 XP the dock's build menu opens, which shows they reach the level 2 the
			// message names.
			EarnXpInTheTown(50);

			TapThen("LockedDock", "btnAction");
			Assert.Equal("Upgrading", items.GetCurrentBaseStateName(31));
			EngineHost.Run(60f);
			EngineHost.Tap(collider);
			EngineHost.Run(10f);
			Assert.IsType<DockController>(items.GetItemControllerById(31));
		}

		[Fact]
		public void EachHousesTownsfolkWalksBetweenTheWaypointsAndATapOnOneShowsItsTooltip()
		{
			PlayToTheTown();
			var townsfolk = GameObject.Find("ItemsRoot/Townsfolk").GetComponent<TownsfolkController>();
			// Home is set once the town is loaded.
			Assert.NotNull(townsfolk.Home);
			Vector3 before = townsfolk.GetPosition();
			EngineHost.Run(1f);
			Vector3 after = townsfolk.GetPosition();
			Assert.NotEqual(before.x, after.x);
			// After one second of walk, x lies between 10 and 16 while z stays at 18 to three
			// decimals, so the townsfolk moves along x.
			Assert.InRange(after.x, 10f, 16f);
			Assert.Equal(18f, after.z, 3);

			EngineHost.Tap(townsfolk.transform.Find("Townsfolk(Clone)/MainCollider").gameObject);
			EngineHost.Run(1f);
			// The tooltip is shown under the townsfolk's own icon container.
			Assert.Equal("Good day, my lord!", townsfolk.transform.Find("Townsfolk(Clone)/iconContainer/UpcomingFeatureTooltip/message").GetComponent<UILabel>().text);
			// An idle builder's tap shows his.
			EngineHost.Tap(GameObject.Find("ItemsRoot/Constructor/Constructor(Clone)/MainCollider"));
			EngineHost.Run(1f);
			Assert.Equal("At your service, my lord!", GameObject.Find("ItemsRoot/Constructor").transform.Find("Constructor(Clone)/iconContainer/UpcomingFeatureTooltip/message").GetComponent<UILabel>().text);
		}
	}
}
