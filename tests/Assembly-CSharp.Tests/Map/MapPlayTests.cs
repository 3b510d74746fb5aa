using System;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Stats;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Ships;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Popups;
using Calnorex.Game.Services.Maps;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Map
{
	/// <summary>
	/// The map's jobs as the player reaches them: Play into the town, then taps as a user makes them.
	/// </summary>
	public class MapPlayTests : CoreTest
	{
		public MapPlayTests()
		{
			Combat.SquadCombatTests.PlayToTheTown();
		}

		private static PopupManager Popups
		{
			get { return Context.Instance.GetObject<PopupManager>("popupManager"); }
		}

		private static string World
		{
			get { return Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentWorld.NameId; }
		}

		/// <summary>
		/// The map from the town's HUD, then a tap on the flag of that path on it.
		/// </summary>
		private static void TapFlag(string path, float wait = 5f)
		{
			Tap("btnMap", 20f);
			Tap("Map/MapManager/" + path, wait);
		}

		private static void Tap(string path, float wait = 5f)
		{
			EngineHost.Tap(GameObject.Find(path));
			EngineHost.Run(wait);
		}

		[Fact]
		public void ACampsFlagLeadsIntoItsCombatAndBackToTheMapWithTheCampWon()
		{
			TapFlag("territory1001/mission10001");
			Assert.IsType<Mission2DPopup>(Popups.Current);
			Tap("UI Root/popups3DPanel/slot0/Mission2DPopup(Clone)/FrontFace/btn", 20f);
			Assert.Equal("Combat", World);

			// The samurai deployed fights the bandit, turn after turn, until one side falls.
			CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
			Tap("AddInfantryBtn", 1f);
			Tap("btnApply", 10f);
			Tap("StartCombatBtn", 0.5f);
			while (combat.State != CombatState.Finishing && Time.time < 1000f)
			{
				if (combat.IsUserTurn && combat.CanSelectCombatAction)
				{
					EngineHost.Tap(combat.User.Units[0].squad.View.gameObject);
					EngineHost.Run(0.5f);
					EngineHost.Tap(combat.Opponent.Units[0].squad.View.gameObject);
				}
				EngineHost.Run(0.5f);
			}
			EngineHost.Run(10f);
			Assert.True(Assert.IsType<CombatResultPopup>(Popups.Current).Won);
			Tap("btnContinue", 3f);
			Tap("btnContinue", 30f);

			Assert.Equal("Map", World);
			// The map's HUD alone: the combat's went with its world.
			Transform hud = GameObject.Find("UI Root/hudPanel").transform;
			Assert.Equal(1, hud.childCount);
			Assert.Equal("MapHUD(Clone)", hud.GetChild(0).name);
			Assert.True(Context.Instance.GetObject<MapFacade>("mapFacade").IsMissionOwned(MapTest.Camp));
			// The castle the camp discovers is in view.
			Assert.True(GameObject.Find("Map/MapManager/territory1002/mission10003").activeInHierarchy);
		}

		[Fact]
		public void ACastleHeldShowsItsTerritory()
		{
			// The camp and the castle it discovers won before, as a saved world holds them.
			IMapService map = Context.Instance.GetObject<IMapService>("mapService");
			map.WinMission(MapTest.Camp, new BasicOperationContext());
			map.WinMission(MapTest.Castle, new BasicOperationContext());
			EngineHost.Run(2f);
			// The castle's experience takes the player to level 2.
			EngineHost.Tap(Popups.Current.transform.Find("btnContinue").gameObject);
			EngineHost.Run(2f);
			TapFlag("territory1001/mission10001");

			// The camp's territory holds three missions in view: a card for each.
			TerritoryInfoPopup popup = Assert.IsType<TerritoryInfoPopup>(Popups.Current);
			Assert.Equal(3, popup.GetComponentsInChildren<TerritoryInfoCardView>(true).Length);
			Tap("UI Root/popups3DPanel/slot0/TerritoryInfoPopup(Clone)/CloseButton(Clone)");
			Tap("Map/MapManager/territory1002/mission10003");

			// The castle's territory holds the castle alone: its main mission, the player's.
			popup = Assert.IsType<TerritoryInfoPopup>(Popups.Current);
			TerritoryInfoCard card = (TerritoryInfoCard)Assert.Single(popup.GetComponentsInChildren<TerritoryInfoCardView>(true)).Card;
			Assert.Equal(Team.Blue, card.Team);
			Assert.True(card.BigIcon);
		}

		/// <summary>
		/// What the player can't pay is answered by the missing-requirements alert: the camp's fight
		/// without its coins, the tower's attack paid off without the gems.
		/// </summary>
		[Fact]
		public void AFightWithoutItsCoinsAndAnAmbushWithoutItsGemsShowTheAlertOfWhatIsMissing()
		{
			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			UserStats stats = statsService.GetStats();
			stats.GetStat<IStat>(StatUnit.Coins).Substract(stats.GetStat<IStat>(StatUnit.Coins).Value);
			statsService.UpdateStats(stats);
			TapFlag("territory1001/mission10001");
			Tap("UI Root/popups3DPanel/slot0/Mission2DPopup(Clone)/FrontFace/btn");
			Assert.Equal("Map", World);
			Assert.IsType<BuyStatsPopup>(Popups.Current);

			MapTest.SetState(Context.Instance, MapTest.Tower, 4, DateTime.Now.AddSeconds(-60));
			EngineHost.Tap(Popups.Current.transform.Find("CloseButton(Clone)").gameObject);
			EngineHost.Run(5f);
			Tap("Map/MapManager/territory1001/mission10002");
			Tap("UI Root/popups3DPanel/slot0/DefendTowerPopup(Clone)/FrontFace/btns/btnAmbush");
			Assert.IsType<BuyStatsPopup>(Popups.Current);
			Assert.True(Context.Instance.GetObject<MapFacade>("mapFacade").IsTowerUnderAttack(MapTest.Tower));
		}

		[Fact]
		public void ALockedMissionShowsItsTooltipAndNoCard()
		{
			// The camp beyond the tower is in view, closed until level 2.
			TapFlag("territory1001/mission10004", 0.5f);

			Assert.NotNull(GameObject.Find("Map/MapManager/territory1001/mission10004/UpcomingFeatureTooltip").GetComponent<Calnorex.Game.View.Tooltips.BasicTootlip>());
			Assert.Null(Popups.Current);
		}

		[Fact]
		public void TheMapsStatusCountsItsMissionsByKind()
		{
			Tap("btnMap", 20f);
			Tap("btnMapInfo");
			MapStatusPopup popup = Assert.IsType<MapStatusPopup>(Popups.Current);
			// Ten kinds, in the order the popup names them: castles first, camps last.
			Transform rows = popup.ItemsHolder.transform;
			Assert.Equal(10, rows.childCount);
			Assert.Equal(0f, rows.GetChild(0).Find("bar/bar").GetComponent<UISprite>().fillAmount);
		}

		[Fact]
		public void TheBattleLogOpensFromTheSidebar()
		{
			Tap("btnSideLeft");
			Transform items = GameObject.Find("UI Root/popups3DPanel/slot0/SidebarPopup(Clone)/ItemGrid").transform;
			EngineHost.Tap(items.GetChild(3).gameObject);
			EngineHost.Run(5f);

			// A new player's log is empty, and says so.
			Assert.IsType<GameReportPopup>(Popups.Current);
			Assert.True(Popups.Current.IsShowing);
			Assert.True(Popups.Current.transform.Find("noMessages").gameObject.activeSelf);
		}

		[Fact]
		public void ATowerUnderAttackIsDefendedFromItsFlag()
		{
			// The tower held, and under attack for a minute, as a saved world holds it.
			MapTest.SetState(Context.Instance, MapTest.Tower, 4, DateTime.Now.AddSeconds(-60));
			TapFlag("territory1001/mission10002");
			Assert.IsType<DefendTowerPopup>(Popups.Current);

			Tap("UI Root/popups3DPanel/slot0/DefendTowerPopup(Clone)/FrontFace/btns/btnDefend", 20f);
			Assert.Equal("Combat", World);
			Assert.Equal(CombatState.Deploying, Context.Instance.GetObject<CombatManager>("combatManager").State);
		}

		[Fact]
		public void ATowerLostIsReadInTheBattleLogWhoseRowLeadsToTheMap()
		{
			// The tower held, attacked and left undefended past its time.
			MapTest.SetState(Context.Instance, MapTest.Tower, 4, DateTime.Now.AddSeconds(-400));
			Tap("btnSideLeft");
			Transform items = GameObject.Find("UI Root/popups3DPanel/slot0/SidebarPopup(Clone)/ItemGrid").transform;
			EngineHost.Tap(items.GetChild(3).gameObject);
			EngineHost.Run(5f);

			GameReportPopup log = Assert.IsType<GameReportPopup>(Popups.Current);
			LostTowerReportSlotView row = log.GetComponentInChildren<LostTowerReportSlotView>();
			EngineHost.Tap(row.transform.Find("lostTower/btn").gameObject);
			EngineHost.Run(20f);
			Assert.Equal("Map", World);
		}

		[Fact]
		public void TheShipMissionIsFoughtAtSeaToItsResultAndBackToTheMap()
		{
			TapFlag("seaRoute201/mission20001");
			Tap("UI Root/popups3DPanel/slot0/Mission2DPopup(Clone)/FrontFace/btn", 20f);
			Assert.Equal("SeaCombat", World);

			SeaCombatManager manager = Context.Instance.GetObject<SeaCombatManager>("seaCombatManager");
			Tap("UI Root/hudPanel/SeaCombatHUD(Clone)/sideFireButton", 0.1f);
			Assert.False(manager.userShip.SideWeaponIsReady());

			// Sunk, the enemy's ship gives the mission to the player; the result's continue leads
			// back to the map.
			manager.opponentShip.ApplyDamage(manager.opponentShip.Hp);
			EngineHost.Run(1f);
			Assert.Equal("Own", Context.Instance.GetObject<MapFacade>("mapFacade").GetMissionState(MapTest.ShipMission));
			EngineHost.Run(5f);
			CombatResultPopup result = Assert.IsType<CombatResultPopup>(Popups.Current);
			Assert.True(result.Won);
			EngineHost.Tap(result.transform.Find("btnContinue").gameObject);
			EngineHost.Run(20f);
			Assert.Equal("Map", World);
		}

		[Fact]
		public void ASeaFightAbandonedIsLostAndTheShipKept()
		{
			TapFlag("seaRoute201/mission20001");
			Tap("UI Root/popups3DPanel/slot0/Mission2DPopup(Clone)/FrontFace/btn", 20f);
			Tap("UI Root/hudPanel/SeaCombatHUD(Clone)/bottomLeftAnchor/btnBack", 2f);
			Tap("btnAccept", 20f);

			// Back on the map with the route still the enemy's, and no error to tell.
			Assert.Equal("Map", World);
			Assert.Equal("Enemy", Context.Instance.GetObject<MapFacade>("mapFacade").GetMissionState(MapTest.ShipMission));
			Assert.Equal(0, GameObject.Find("UI Root/errorPanel").transform.childCount);
		}

		[Fact]
		public void TheShipIsEquippedAtTheDockForCoins()
		{
			Tap("ItemsRoot/Dock/Dock(Clone)/MainCollider");
			Assert.IsType<ShipPopup>(Popups.Current);
			// The cannons, for 50 of the new player's 100 coins.
			Tap("UI Root/popups3DPanel/slot0/ShipPopup(Clone)/slots/grid/ShipPopupItem(Clone)/btnBuy");

			Assert.Equal(new[] { DockTests.Cannons }, Context.Instance.GetObject<ShipFacade>("shipFacade").GetEquippedItems());
			Assert.Equal("50", GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/HUDCurrencyController/coins").GetComponent<UILabel>().text);
		}
	}
}
