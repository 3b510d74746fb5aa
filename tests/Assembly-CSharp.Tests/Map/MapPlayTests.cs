using System;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.World;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Ships;
using Calnorex.Game.Models.Ships;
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
			// The camp's card: its name and the fight's 10 coins, in the colour of coins the player has.
			Transform card = Assert.IsType<Mission2DPopup>(Popups.Current).transform.Find("FrontFace");
			Assert.Equal("Bandit camp", card.Find("window/title").GetComponent<UILabel>().text);
			Assert.Equal("[FFFFFF]10[-]", card.Find("btn/cost/cost1/_amount").GetComponent<UILabel>().text);
			Tap("UI Root/popups3DPanel/slot0/Mission2DPopup(Clone)/FrontFace/btn", 20f);
			Assert.Equal("Combat", World);

			// The samurai deployed under the camp's rule fights the bandit, turn after turn, until one side falls.
			CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
			Tap("AddInfantryBtn", 1f);
			Tap("btnApply", 10f);
			Assert.Equal("Free battle: bring any army", GameObject.Find("UI Root/hudPanel/CombatHUD(Clone)/RulesInfo/RuleContainer/rule").GetComponent<UILabel>().text);
			// The arena defense's button is no part of a mission's deployment.
			Assert.Null(GameObject.Find("SetDefenseBtn"));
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
			Tap("btnSingleContinue", 3f);
			Tap("btnSingleContinue", 30f);

			Assert.Equal("Map", World);
			// The map's HUD alone: the combat's went with its world.
			Transform hud = GameObject.Find("UI Root/hudPanel").transform;
			Assert.Equal(1, hud.childCount);
			Assert.Equal("MapHUD(Clone)", hud.GetChild(0).name);
			Assert.True(Context.Instance.GetObject<MapFacade>("mapFacade").IsMissionOwned(MapTest.Camp));
			// The castle the camp discovers is in view; its card names it by its lord.
			Assert.True(GameObject.Find("Map/MapManager/territory1002/mission10003").activeInHierarchy);
			Tap("Map/MapManager/territory1002/mission10003");
			Assert.Equal("Bandit castle", Assert.IsType<Mission3DPopup>(Popups.Current).transform.Find("FrontFace/window/title").GetComponent<UILabel>().text);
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
			Assert.Equal("Camps 0/2", rows.GetChild(9).Find("name").GetComponent<UILabel>().text + " " + rows.GetChild(9).Find("count").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TheWorldTransitionCoversTheSwitchUntilItsInEndsAndGoesAfterItsOut()
		{
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			EngineHost.Tap(GameObject.Find("btnMap"));
			EngineHost.Run(0.5f);
			// Its "in" still plays: the town is not switched off under it yet.
			Assert.NotNull(GameObject.Find("CharsTransition(Clone)"));
			Assert.False(switcher.TransitionIn);
			for (int frames = 0; switcher.Status != WorldSwitcherStatus.IN_WORLD && frames < 3000; frames++)
			{
				EngineHost.Frame();
			}
			Assert.Equal("Map", World);
			// In the map, its "out" plays before it goes.
			EngineHost.Run(0.5f);
			Assert.NotNull(GameObject.Find("CharsTransition(Clone)"));
			EngineHost.Run(2f);
			Assert.Null(GameObject.Find("CharsTransition(Clone)"));
		}

		[Fact]
		public void TheBattleLogOpensFromTheSidebar()
		{
			Tap("btnSideLeft");
			Transform items = GameObject.Find("UI Root/popups3DPanel/slot0/SidebarPopup(Clone)/ItemGrid").transform;
			EngineHost.Tap(items.GetChild(3).gameObject);
			EngineHost.Run(5f);

			// A new player's log shows the starting world's notices: an arena defense and a
			// tournament's reward; the tournament's row, read, stays off the log opened again.
			Assert.IsType<GameReportPopup>(Popups.Current);
			Assert.True(Popups.Current.IsShowing);
			MultiplayerReportSlotView defense = Popups.Current.GetComponentInChildren<MultiplayerReportSlotView>();
			Assert.Equal("Kenshin attacked your arena defense", defense.transform.Find("defense/_message").GetComponent<UILabel>().text);
			EngineHost.Tap(Popups.Current.GetComponentInChildren<TournamentReportSlotView>().transform.Find("tournament/btn").gameObject);
			EngineHost.Run(1f);
			Tap("UI Root/popups3DPanel/slot1/LogPopup(Clone)/btnClose");
			Tap("btnSideLeft");
			EngineHost.Tap(GameObject.Find("UI Root/popups3DPanel/slot0/SidebarPopup(Clone)/ItemGrid").transform.GetChild(3).gameObject);
			EngineHost.Run(5f);
			Assert.Single(Popups.Current.GetComponentsInChildren<AbstractReportSlotView>());
			// The defense's button fights its attacker again, in the arena's combat.
			Tap("UI Root/popups3DPanel/slot1/LogPopup(Clone)/Panel/holder/logReportBar/defense/btn", 20f);
			Assert.Equal("Kenshin", Context.Instance.GetObject<CombatManager>("combatManager").MissionData.OpponentPlayer.Nickname);
		}

		[Fact]
		public void ATowerUnderAttackIsDefendedFromItsFlag()
		{
			// The tower held, and under attack for a minute, as a saved world holds it.
			MapTest.SetState(Context.Instance, MapTest.Tower, 4, DateTime.Now.AddSeconds(-60));
			TapFlag("territory1001/mission10002");
			// The card pages through the first wave's enemies and prices the ambush.
			Transform card = Assert.IsType<DefendTowerPopup>(Popups.Current).transform.Find("FrontFace");
			Tap("UI Root/popups3DPanel/slot0/DefendTowerPopup(Clone)/FrontFace/window/btnNext", 1f);
			Assert.Equal("Enemy 2 of 2", card.Find("window/enemy").GetComponent<UILabel>().text);
			Assert.Equal("5", card.Find("btns/costAmbush/cost1/ambushCost").GetComponent<UILabel>().text);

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

		/// <summary>
		/// The ship mission's fight, from its flag on the map.
		/// </summary>
		private static SeaCombatManager SailToTheShipMission()
		{
			TapFlag("seaRoute201/mission20001");
			Tap("UI Root/popups3DPanel/slot0/Mission2DPopup(Clone)/FrontFace/btn", 20f);
			return Context.Instance.GetObject<SeaCombatManager>("seaCombatManager");
		}

		/// <summary>
		/// The fight at sea to its result: when the player fires, a tap on the enemy's ship steers at it, then one on
		/// the side guns fires them (and one on the special shot fires it, where asked).
		/// </summary>
		private static CombatResultPopup FightAtSea(SeaCombatManager manager, bool fire, bool special = false)
		{
			float end = Time.time + 900f;
			while (!(Popups.Current is CombatResultPopup) && Time.time < end)
			{
				if (fire && manager.opponentShip.Hp > 0 && manager.userShip.Hp > 0)
				{
					EngineHost.Tap(manager.opponentShip.ViewController.MainCollider.gameObject);
					EngineHost.Run(0.3f);
					EngineHost.Tap(GameObject.Find("UI Root/hudPanel/SeaCombatHUD(Clone)/sideFireButton"));
					if (special)
					{
						EngineHost.Tap(GameObject.Find("UI Root/hudPanel/SeaCombatHUD(Clone)/specialFireButton"));
					}
				}
				EngineHost.Run(0.3f);
			}
			EngineHost.Run(2f);
			return Assert.IsType<CombatResultPopup>(Popups.Current);
		}

		[Fact]
		public void TheShipMissionIsFoughtAtSeaToItsResultAndBackToTheMap()
		{
			SeaCombatManager manager = SailToTheShipMission();
			Assert.Equal("SeaCombat", World);
			Assert.Equal("Broadside", GameObject.Find("UI Root/hudPanel/SeaCombatHUD(Clone)/sideFireButton/_label").GetComponent<UILabel>().text);
			// Each ship's balloon tells its health.
			Assert.All(UnityEngine.Object.FindObjectsOfType<ShipHealthBalloon>(), balloon => Assert.Equal(balloon.Health + " HP", balloon.Localization.transform.Find("health").GetComponent<UILabel>().text));
			Tap("UI Root/hudPanel/SeaCombatHUD(Clone)/sideFireButton", 0.1f);
			Assert.False(manager.userShip.SideWeaponIsReady());

			// The cannon balls and the special shot's fire bullets hit the enemy's ship till it sinks: the mission is
			// the player's, with its reward, and the result's continue leads back to the map.
			int burns = 0;
			EventHandler<CollisionEventArgs> onHit = (sender, e) => burns += e.Target.GetComponent<FireBulletController>() != null ? 1 : 0;
			manager.opponentShip.GetComponent<CollisionTrigger>().OnCollision += onHit;
			CombatResultPopup result = FightAtSea(manager, true, true);
			GC.KeepAlive(onHit);
			Assert.NotEqual(0, burns);
			Assert.True(result.Won);
			Assert.Equal("Own", Context.Instance.GetObject<MapFacade>("mapFacade").GetMissionState(MapTest.ShipMission));
			EngineHost.Tap(result.transform.Find("BtnsCont/btnSingleContinue").gameObject);
			EngineHost.Run(20f);
			Assert.Equal("Map", World);
			Assert.Equal("150", GameObject.Find("UI Root/hudPanel/MapHUD(Clone)/HUDCurrencyController/coins").GetComponent<UILabel>().text);
		}

		[Fact]
		public void ASeaFightWithoutFiringIsLost()
		{
			SeaCombatManager manager = SailToTheShipMission();

			// The enemy's guns sink the player's ship, which never fires back: the result says so.
			CombatResultPopup result = FightAtSea(manager, false);
			Assert.False(result.Won);
			Assert.Equal("Defeat", result.transform.Find("title").GetComponent<UILabel>().text);
			Assert.Equal(0f, manager.userShip.Hp);
			Assert.Equal("Enemy", Context.Instance.GetObject<MapFacade>("mapFacade").GetMissionState(MapTest.ShipMission));
		}

		[Fact]
		public void TheCannonsBoughtAtTheDockHitHarder()
		{
			Tap("ItemsRoot/Dock/Dock(Clone)/MainCollider");
			Tap("UI Root/popups3DPanel/slot0/ShipPopup(Clone)/slots/grid/ShipPopupItem(Clone)/btnBuy");
			Tap("UI Root/popups3DPanel/slot0/ShipPopup(Clone)/ScreenBlocker/ScreenBlocker(Clone)");
			SeaCombatManager manager = SailToTheShipMission();

			// The player's balls hit the enemy's ship with the cannons' damage (30 to 45; the hull's is 20 to 30).
			List<float> hits = new List<float>();
			EventHandler<CollisionEventArgs> onHit = (sender, e) => {
				ProjectileController ball = e.Target.GetComponent<ProjectileController>();
				if (ball != null && ball.team == manager.userShip.Team)
				{
					hits.Add(ball.damage);
				}
			};
			manager.opponentShip.GetComponent<CollisionTrigger>().OnCollision += onHit;
			Assert.True(FightAtSea(manager, true).Won);
			GC.KeepAlive(onHit);
			Assert.NotEmpty(hits);
			Assert.All(hits, damage => Assert.InRange(damage, 30f, 45f));
		}

		[Fact]
		public void AutoCombatFightsOnItsOwn()
		{
			SeaCombatManager manager = SailToTheShipMission();
			Tap("UI Root/hudPanel/SeaCombatHUD(Clone)/autoCombatToggleButton", 1f);

			// The player's ship steers and fires by itself till the enemy's sinks; with the enemy's ship out of their
			// line, its loaded guns and special shot hold their fire.
			Assert.IsType<AIShipController>(manager.userShip.ai);
			Assert.Equal(1000f, manager.userShip.SpecialWeaponInsight(manager.opponentShip.Position));
			Assert.Equal(1000f, manager.userShip.SideWeaponInsight(manager.opponentShip.Position));
			Assert.True(manager.userShip.SpecialWeaponIsReady() && manager.userShip.SideWeaponIsReady());
			Assert.True(FightAtSea(manager, false).Won);
		}

		[Fact]
		public void ASeaFightAbandonedIsLostAndTheShipKept()
		{
			SailToTheShipMission();
			Tap("UI Root/hudPanel/SeaCombatHUD(Clone)/bottomLeftAnchor/btnBack", 2f);
			Assert.Equal("Leave the battle? It will count as a defeat.", Popups.Current.transform.Find("message").GetComponent<UILabel>().text);
			Tap("btnAccept", 20f);

			// Back on the map with the route still the enemy's, and no error to tell.
			Assert.Equal("Map", World);
			Assert.Equal("Enemy", Context.Instance.GetObject<MapFacade>("mapFacade").GetMissionState(MapTest.ShipMission));
			Assert.Equal(0, GameObject.Find("UI Root/errorPanel").transform.childCount);
		}

		/// <summary>
		/// The sea world switched off a second time, its HUD already gone, switches off again, with no error.
		/// </summary>
		[Fact]
		public void TheSeaWorldSwitchedOffTwiceSwitchesOffAgain()
		{
			SailToTheShipMission();
			SeaCombatWorld world = UnityEngine.Object.FindObjectOfType<SeaCombatWorld>();
			for (int i = 0; i < 2; i++)
			{
				System.Collections.IEnumerator off = world.Disable(null);
				while (off.MoveNext()) { }
			}

			Assert.Null(world.hudController);
		}

		[Fact]
		public void ASeaFightLeftDuringItsCameraIntroEndsNoMission()
		{
			// The back button tapped as the camera still sails to the ships, before the fight starts.
			TapFlag("seaRoute201/mission20001");
			EngineHost.Tap(GameObject.Find("UI Root/popups3DPanel/slot0/Mission2DPopup(Clone)/FrontFace/btn"));
			float end = Time.time + 60f;
			while ((World != "SeaCombat" || UnityEngine.Object.FindObjectOfType<SeaCombatManager>().userShip == null) && Time.time < end)
			{
				EngineHost.Run(0.1f);
			}
			Tap("UI Root/hudPanel/SeaCombatHUD(Clone)/bottomLeftAnchor/btnBack", 0.5f);
			Tap("btnAccept", 20f);

			// The fight was never started: back on the map, no finish is sent for it and no error told.
			Assert.Equal("Map", World);
			Assert.Equal("Enemy", Context.Instance.GetObject<MapFacade>("mapFacade").GetMissionState(MapTest.ShipMission));
			Assert.Equal(0, GameObject.Find("UI Root/errorPanel").transform.childCount);
		}

		[Fact]
		public void TheShipIsEquippedAtTheDockForCoins()
		{
			Tap("ItemsRoot/Dock/Dock(Clone)/MainCollider");
			Assert.IsType<ShipPopup>(Popups.Current);
			Transform cannons = GameObject.Find("UI Root/popups3DPanel/slot0/ShipPopup(Clone)/slots/grid/ShipPopupItem(Clone)").transform;
			Assert.Equal("Cannons", cannons.Find("name").GetComponent<UILabel>().text);
			Assert.Equal("50", cannons.Find("btnBuy/price").GetComponent<UILabel>().text);
			// The cannons, for 50 of the new player's 100 coins.
			Tap("UI Root/popups3DPanel/slot0/ShipPopup(Clone)/slots/grid/ShipPopupItem(Clone)/btnBuy");

			Assert.Equal(new[] { DockTests.Cannons }, Context.Instance.GetObject<ShipFacade>("shipFacade").GetEquippedItems());
			Assert.Equal("50", GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/HUDCurrencyController/coins").GetComponent<UILabel>().text);

			// The armor's 80 coins are missing: the alerts offer them, as for the other purchases.
			EngineHost.Tap(GameObject.Find("UI Root/popups3DPanel/slot0/ShipPopup(Clone)/slots/grid").transform.GetChild(1).Find("btnBuy").gameObject);
			EngineHost.Run(5f);
			Assert.IsType<BuyStatsPopup>(Popups.Current);
			Assert.Equal(new[] { DockTests.Cannons }, Context.Instance.GetObject<ShipFacade>("shipFacade").GetEquippedItems());
		}
	}
}
