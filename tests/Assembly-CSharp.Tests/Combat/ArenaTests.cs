using System.Linq;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Models.Armies;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class ArenaTests : CoreTest
	{
		internal static void Tap(string name, float seconds)
		{
			EngineHost.Tap(GameObject.Find(name));
			EngineHost.Run(seconds);
		}

		/// <summary>
		/// The arena of a new player is locked until his hero is awake (the shipped sandbox turns the arena on):
		/// the altar tapped and his minute of waking up waited, the arena opens its launcher.
		/// </summary>
		[Fact]
		public void TheArenaTappedInTheTownOfANewPlayerIsLockedUntilHisHeroIsAwake()
		{
			SquadCombatTests.PlayToTheTown();

			Tap("ItemsRoot/Arena/Arena(Clone)/MainCollider", 5f);

			GameObject popup = GameObject.Find("lockedFeaturesPopup(Clone)");
			Assert.Equal("Arena", popup.GetComponent<LockedFeaturesPopup>().Features);
			Assert.True(popup.activeInHierarchy);

			EngineHost.Tap(popup.transform.Find("btnOk").gameObject);
			EngineHost.Run(3f);
			Tap("ItemsRoot/ShogunAltar/ShogunAltar(Clone)/MainCollider", 65f);
			Tap("ItemsRoot/Arena/Arena(Clone)/MainCollider", 5f);
			Assert.NotNull(GameObject.Find("ArenaLauncherPopup(Clone)"));
		}

		[Fact]
		public void AnArenaMatchGetsAnOpponentChangesItWinsAndTheFortuneWheelGivesItsPrize()
		{
			SquadCombatTests.LoadTheMainMenu();
			SquadCombatTests.WithSwitches(() =>
			{
				Tap("UI Root/MainMenu/btnPlay", 30f);
				Tap("ItemsRoot/Arena/Arena(Clone)/MainCollider", 5f);
				// The change answers the next of the server's opponents.
				Tap("btnAttack", 5f);
				UILabel opponent = GameObject.Find("opponentName").GetComponent<UILabel>();
				Assert.Equal("Ronin", opponent.text);
				Tap("btnChangeOpponent", 5f);
				Assert.Equal("Kaede", opponent.text);
				Assert.Equal("OpponentUnitItem00", GameObject.Find("OpponentUnitsGrid").transform.GetChild(0).name);
				Tap("btnFight2", 5f);
				// Fewer units than an attack wants: the game asks first.
				Assert.Equal("Your army is very small. Attack anyway?", GameObject.Find("message").GetComponent<UILabel>().text);
				Tap("btnAccept", 30f);
				CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
				Assert.True(combat.MultiplayerCombat);
				Transform card = GameObject.Find("MPOpponentInfo").transform;
				Assert.Equal("Kaede", card.Find("name").GetComponent<UILabel>().text);
				Assert.Equal("25 battle points", card.Find("points").GetComponent<UILabel>().text);
				// No amulet in stock: its button shows its price.
				Assert.Equal("2", GameObject.Find("amuletCost").GetComponent<UILabel>().text);
				Tap("ProtectionAmuletBtn", 1f);
				Assert.Equal("Activate the protection amulet?", GameObject.Find("message").GetComponent<UILabel>().text);
				Tap("btnCancel", 1f);
				Tap("AddInfantryBtn", 1f);
				Tap("btnApply", 10f);
				// A second samurai is refused by the arena's one squad of each unit, and the combat says why.
				Tap("AddInfantryBtn", 1f);
				Tap("btnApply", 0.5f);
				Assert.Equal("One squad of each unit: this one is already deployed", GameObject.Find("UI Root/front3DPanel/NotificationLabel/message").GetComponent<UILabel>().text);
				Tap("UI Root/popups3DPanel/slot0/CharSelector(Clone)/CloseButton(Clone)", 1f);
				Tap("StartCombatBtn", 0f);
				SquadCombatTests.FightByTaps(combat);

				Transform result = GameObject.Find("CombatResultPopup(Clone)").transform;
				Assert.True(result.GetComponent<CombatResultPopup>().Won);
				Assert.Equal("You win!", result.Find("title").GetComponent<UILabel>().text);
				Assert.Equal("+" + result.GetComponent<CombatResultPopup>().MultiplayerWinPoints + " battle points", result.Find("PVPWinHolder/_points").GetComponent<UILabel>().text);
				// The wheel follows the result and spins some 6 s (10 turns slowing down) before it closes on its
				// prize: its slots are read while it spins.
				Tap("btnSingleContinue", 3f);
				Transform wheel = GameObject.Find("fortuneWheelPopup(Clone)").transform;
				Assert.Equal(new[] { "x20", "x50", "x5", "x10" }, new[] { 1, 2, 3, 4 }.Select(slot => wheel.Find("cost" + slot + "/_amount").GetComponent<UILabel>().text));
				EngineHost.Run(150f);
				WinPrizePopup prize = GameObject.Find("WinPrizePopup(Clone)").GetComponent<WinPrizePopup>();
				// The winning slot is drawn among the wheel's four (20, 50 or 10 coins, 5 gems).
				Assert.Contains(prize.Reward.quantity, new[] { 20, 50, 10, 5 });
				Assert.Equal("x" + prize.Reward.quantity, prize.transform.Find("prize").GetComponent<UILabel>().text);
				Assert.Equal(prize.Reward.quantity == 5 ? "Gems" : "Coins", prize.transform.Find("name").GetComponent<UILabel>().text);
				Tap("btnOk", 30f);
				Assert.Equal("Map", Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentWorldId);
			}, "test.skipServer", "game.ignoreMultiplayerLocks");
		}

		[Fact]
		public void TheArenaLaunchersStatsShowTheRankingTheServerAnswers()
		{
			SquadCombatTests.LoadTheMainMenu();
			SquadCombatTests.WithSwitches(() =>
			{
				Tap("UI Root/MainMenu/btnPlay", 30f);
				Tap("ItemsRoot/Arena/Arena(Clone)/MainCollider", 5f);
				Assert.Equal("Player", GameObject.Find("ArenaLauncherPopup(Clone)").transform.Find("userName").GetComponent<UILabel>().text);
				Tap("btnStats", 10f);

				Transform ranking = GameObject.Find("ArenaRankingPopup(Clone)").transform;
				Transform grid = ranking.Find("Container/PanelTab0/ranking/holder/grid");
				Assert.Equal(2, grid.childCount);
				Assert.Equal("Ronin", grid.GetChild(0).Find("name").GetComponent<UILabel>().text);
				Assert.Equal("40 points", grid.GetChild(0).Find("points").GetComponent<UILabel>().text);
				EngineHost.Tap(ranking.Find("btnClose").gameObject);
				EngineHost.Run(3f);
				Assert.Null(GameObject.Find("ArenaRankingPopup(Clone)"));
				Assert.NotNull(GameObject.Find("ArenaLauncherPopup(Clone)"));

				// The rewards' info opens it on the rewards' tab (a row for the first place's, one for the second and
				// third places'), whose hall of fame tab holds the server's two; the categories' info on the categories'
				// tab (bronze, silver, gold).
				Tap("btnRewardsInfo", 10f);
				ranking = GameObject.Find("ArenaRankingPopup(Clone)").transform;
				Assert.Equal(2, ranking.Find("Container/PanelTab1/rewards/Container/holder/grid").childCount);
				EngineHost.Tap(ranking.Find("Container/Tab2").gameObject);
				EngineHost.Run(3f);
				// The tabs are one group: the rewards' goes off as the hall of fame's goes on.
				Assert.False(ranking.Find("Container/Tab1").GetComponent<UIToggle>().value);
				Assert.Equal(2, ranking.Find("Container/PanelTab2/hall/Container/holder/grid").childCount);
				Assert.Equal("Ronin", ranking.Find("Container/PanelTab2/hall/Container/holder/grid").GetChild(0).Find("container/name").GetComponent<UILabel>().text);
				EngineHost.Tap(ranking.Find("btnClose").gameObject);
				EngineHost.Run(3f);
				Tap("btnCategoriesInfo", 10f);
				ranking = GameObject.Find("ArenaRankingPopup(Clone)").transform;
				Assert.Equal(3, ranking.Find("Container/PanelTab3/info/holder/grid").childCount);
				Assert.Equal("Up to 100 points", ranking.Find("Container/PanelTab3/info/holder/grid").GetChild(0).Find("slot1/info").GetComponent<UILabel>().text);
				Assert.True(ranking.Find("Container/PanelTab3/info/holder/grid").GetChild(0).Find("slot1/highlighted").gameObject.activeSelf);
				Assert.False(ranking.Find("Container/PanelTab3/info/holder/grid").GetChild(1).Find("slot1/highlighted").gameObject.activeSelf);
			}, "test.skipServer", "game.ignoreMultiplayerLocks");
		}

		[Fact]
		public void TheArenaDefenseDeployedFromTheLauncherIsKeptByTheColiseum()
		{
			SquadCombatTests.LoadTheMainMenu();
			SquadCombatTests.WithSwitches(() =>
			{
				Tap("UI Root/MainMenu/btnPlay", 30f);
				Tap("ItemsRoot/Arena/Arena(Clone)/MainCollider", 5f);
				Tap("btnDefense", 30f);
				Assert.True(Context.Instance.GetObject<CombatManager>("combatManager").DeployingDefense);
				Tap("AddInfantryBtn", 1f);
				Tap("btnApply", 10f);
				Assert.Equal("Set defense", GameObject.Find("SetDefenseBtn").transform.Find("_label").GetComponent<UILabel>().text);
				Assert.Equal("Infantry army", GameObject.Find("armyType").GetComponent<UILabel>().text);
				Tap("SetDefenseBtn", 30f);

				Assert.Equal("Town", Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentWorldId);
				UserArmy defense = Context.Instance.GetObject<ArenaFacade>("arenaFacade").GetDefense();
				Assert.Equal(6101, defense.GetUnitById(0).Code);
			}, "test.skipServer", "game.ignoreMultiplayerLocks");
		}
	}
}
