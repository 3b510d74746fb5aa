using System.Linq;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Stats;
using Calnorex.Game.Combat;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Combat.Cinematics.Tasks;
using Calnorex.Game.Facades.Dungeons;
using Calnorex.Game.Models.Units;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class DungeonTests : CoreTest
	{
		private const string Gate = "ItemsRoot/UnderworldGate/UnderworldGate(Clone)/MainCollider";

		private static PopupManager Popups
		{
			get { return Context.Instance.GetObject<PopupManager>("popupManager"); }
		}

		[Fact]
		public void TheGateOpenedAtLevelTwoLeadsThroughTheSelectorAndTheDungeonsRoomsToItsChestAndBackToTheSelector()
		{
			// A saved game at level 2 (the map's three missions won), its dungeons tutorial done.
			SquadCombatTests.PlayToTheTown();
			Context.Instance.GetObject<CounterFacade>("counterFacade").SetCounter(DungeonsFacade.TutorialCounter, 1);
			SquadCombatTests.EarnXpInTheTown(100);

			// The gate's rocks cleared (its upgrade from its menu, then a tap once it is ready); the
			// open gate leads to the selector, whose one floor is fought.
			ArenaTests.Tap(Gate, 3f);
			ArenaTests.Tap("btnAction", 61f);
			ArenaTests.Tap(Gate, 10f);
			ArenaTests.Tap(Gate, 5f);
			Transform selector = Assert.IsType<DungeonSelectorPopup>(Popups.Current).transform;
			Assert.Equal("Crypt", selector.Find("DungeonsGrid/DungeonSelectorDungeonItem(Clone)/name").GetComponent<UILabel>().text);
			Assert.Equal("Reward: Fireball", selector.Find("DungeonsGrid/DungeonSelectorDungeonItem(Clone)/RewardContainer/reward").GetComponent<UILabel>().text);
			Assert.Equal("Floor 1", selector.Find("LevelsGrid/DungeonSelectorLevelItem(Clone)/floor").GetComponent<UILabel>().text);
			Assert.Equal("10", selector.Find("LevelsGrid/DungeonSelectorLevelItem(Clone)/FightCostHolder/cost").GetComponent<UILabel>().text);
			ArenaTests.Tap("UI Root/popups3DPanel/slot0/DungeonSelectorPopup(Clone)/LevelsGrid/DungeonSelectorLevelItem(Clone)/btnFight", 30f);
			CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
			Assert.True(combat.MissionData.IsDungeon);

			// Both samurai deployed for two rooms; the warning of too few units accepted.
			ArenaTests.Tap("AddInfantryBtn", 1f);
			ArenaTests.Tap("btnApply", 1f);
			ArenaTests.Tap("AddInfantryBtn", 1f);
			ArenaTests.Tap("btnApply", 10f);
			ArenaTests.Tap("StartCombatBtn", 0.5f);
			ArenaTests.Tap("btnAccept", 0.5f);

			// Room after room, each squad of his on the first enemy standing; the next room's message says which.
			string roomMessage = null;
			for (int i = 0; i < 400 && combat.State != CombatState.Finishing; i++)
			{
				EngineHost.Run(0.5f);
				roomMessage = Popups.Current is CombatMessagePopup message ? message.transform.Find("message").GetComponent<UILabel>().text : roomMessage;
				Unit enemy = combat.Opponent.Units.Find(unit => unit.Hp > 0);
				if (combat.IsUserTurn && combat.CanSelectCombatAction && enemy != null)
				{
					foreach (Unit squad in combat.User.Units.FindAll(unit => unit.Hp > 0))
					{
						EngineHost.Tap(squad.squad.View.gameObject);
						EngineHost.Run(0.2f);
					}
					EngineHost.Tap(enemy.squad.View.gameObject);
				}
			}
			EngineHost.Run(10f);

			// The boss of the second room beaten: the dungeon is completed and its chest stands there.
			Assert.Equal(1, combat.Opponent.WaveIdx);
			Assert.Equal("Room 2 of 2", roomMessage);
			Assert.True(Context.Instance.GetObject<DungeonsFacade>("dungeonsFacade").IsDungeonCompleted(1));
			Assert.NotNull(GameObject.Find("ItemsRoot/BigRewardChest"));

			// The chest opened by a tap: its clip's events let its rewards out, then the result popup.
			ArenaTests.Tap("ItemsRoot/BigRewardChest/BigRewardChest(Clone)/colliders/box", 5f);
			CombatResultPopup result = Assert.IsType<CombatResultPopup>(Popups.Current);
			Assert.True(result.Won && result.Dungeon);
			Assert.Equal("x30 x60", string.Join(" ", result.DungeonRewards.Select(reward => reward.transform.Find("count").GetComponent<UILabel>().text)));

			// The completion's cinematic shows its first-time reward, then the selector is back.
			ArenaTests.Tap("btnSingleContinue", 3f);
			Assert.Equal("Fireball", Object.FindObjectOfType<DungeonCompleteReward>().transform.Find("texts/reward").GetComponent<UILabel>().text);
			EngineHost.Run(15f);
			Assert.IsType<DungeonSelectorPopup>(Popups.Current);
		}

		/// <summary>
		/// With the switch that unlocks every cinematic, the sidebar's cinematics list the conquests and the
		/// dungeons' rewards' completions too (magatamas and the items their dungeons unlock), and each plays.
		/// </summary>
		[Fact]
		public void TheSwitchOfAllCinematicsListsTheConquestsAndTheDungeonsRewardsWhichPlay()
		{
			SquadCombatTests.LoadTheMainMenu();
			SquadCombatTests.WithSwitches(() =>
			{
				ArenaTests.Tap("UI Root/MainMenu/btnPlay", 30f);
				// A saved game whose hero is at level 2 (the list's shogun level-up shows his last level's).
				IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
				UserStats stats = statsService.GetStats();
				stats.GetStat<LeveledStat>(StatUnit.HeroXp).Add(100);
				statsService.UpdateStats(stats);
				((TownHUDController)Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentHud).ShowSidebarPopup();
				EngineHost.Run(2f);
				EngineHost.Tap(Popups.Current.GetComponentsInChildren<SidebarItemView>().Single(view => view.Item.Name == "Cinematics").gameObject);
				EngineHost.Run(2f);
				CinematicsPopup cinematics = Assert.IsType<CinematicsPopup>(Popups.Current);
				CinematicsPopupItem tower = cinematics.ItemsGrid.GetComponentsInChildren<CinematicsPopupItem>()
					.Single(item => item.transform.Find("name").GetComponent<UILabel>().text == "A tower conquered");
				tower.PlayPressed();
				EngineHost.Run(3f);
				Assert.NotNull(Object.FindObjectOfType<BaseCinematic>());
				EngineHost.Run(20f);
				Assert.Null(Object.FindObjectOfType<BaseCinematic>());
				Assert.True(cinematics.MainContainer.activeSelf);
				CinematicsPopupItem[] rewards = cinematics.ItemsGrid.GetComponentsInChildren<CinematicsPopupItem>()
					.Where(item => item.ItemInfo.TaskParams is CinematicTaskWithParamsParams<DungeonCompleteRewardInfo, string>).ToArray();
				Assert.Equal(new[] { 5105, 5316, 5319, 5223, 5224, 5225, 5226 },
					rewards.Select(item => ((CinematicTaskWithParamsParams<DungeonCompleteRewardInfo, string>)item.ItemInfo.TaskParams).Info.RewardCode));
				Assert.Equal("Dungeon treasure: Magatama", rewards[0].transform.Find("name").GetComponent<UILabel>().text);
				foreach (CinematicsPopupItem reward in rewards)
				{
					reward.PlayPressed();
					EngineHost.Run(3f);
					Assert.NotNull(Object.FindObjectOfType<DungeonCompleteReward>());
					EngineHost.Run(20f);
				}
			}, "test.skipServer", "game.unlockAllCinematics");
		}
	}
}
