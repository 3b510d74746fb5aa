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

		[Fact]
		public void TheArenaTappedInTheTownOfANewPlayerShowsThatTheArenaIsLocked()
		{
			SquadCombatTests.PlayToTheTown();

			Tap("ItemsRoot/Arena/Arena(Clone)/MainCollider", 5f);

			GameObject popup = GameObject.Find("lockedFeaturesPopup(Clone)");
			Assert.Equal("Arena", popup.GetComponent<LockedFeaturesPopup>().Features);
			Assert.True(popup.activeInHierarchy);
		}

		[Fact]
		public void AnArenaMatchGetsAnOpponentChangesItWinsAndTheFortuneWheelGivesItsPrize()
		{
			SquadCombatTests.LoadTheMainMenu();
			SquadCombatTests.WithSwitches(() =>
			{
				Tap("UI Root/MainMenu/btnPlay", 30f);
				Tap("ItemsRoot/Arena/Arena(Clone)/MainCollider", 5f);
				Tap("btnAttack", 5f);
				Tap("btnChangeOpponent", 5f);
				Assert.Equal("OpponentUnitItem00", GameObject.Find("OpponentUnitsGrid").transform.GetChild(0).name);
				Tap("btnFight2", 5f);
				// Fewer units than an attack wants: the game asks first.
				Assert.Equal("Your army is very small. Attack anyway?", GameObject.Find("message").GetComponent<UILabel>().text);
				Tap("btnAccept", 30f);
				CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
				Assert.True(combat.MultiplayerCombat);
				Tap("AddInfantryBtn", 1f);
				Tap("btnApply", 1f);
				Tap("StartCombatBtn", 0f);
				SquadCombatTests.FightByTaps(combat);

				Transform result = GameObject.Find("CombatResultPopup(Clone)").transform;
				Assert.True(result.GetComponent<CombatResultPopup>().Won);
				Assert.Equal("You win!", result.Find("title").GetComponent<UILabel>().text);
				Assert.Equal("+15 battle points", result.Find("PVPWinHolder/_points").GetComponent<UILabel>().text);
				Tap("btnContinue", 3f);
				Tap("btnContinue", 3f);
				Transform wheel = GameObject.Find("fortuneWheelPopup(Clone)").transform;
				Assert.Equal(new[] { "x20", "x50", "x5", "x10" }, new[] { 1, 2, 3, 4 }.Select(slot => wheel.Find("cost" + slot + "/_amount").GetComponent<UILabel>().text));
				EngineHost.Run(147f);
				WinPrizePopup prize = GameObject.Find("WinPrizePopup(Clone)").GetComponent<WinPrizePopup>();
				Assert.Equal(50, prize.Reward.quantity);
				Assert.Equal("x50", prize.transform.Find("prize").GetComponent<UILabel>().text);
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
				Tap("btnApply", 1f);
				Tap("SetDefenseBtn", 30f);

				Assert.Equal("Town", Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentWorldId);
				UserArmy defense = Context.Instance.GetObject<ArenaFacade>("arenaFacade").GetDefense();
				Assert.Equal(6101, defense.GetUnitById(0).Code);
			}, "test.skipServer", "game.ignoreMultiplayerLocks");
		}
	}
}
