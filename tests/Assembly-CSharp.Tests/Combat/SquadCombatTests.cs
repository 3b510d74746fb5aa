using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Unity;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Results;
using Calnorex.Game.Facades.Stats;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Maps;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class SquadCombatTests : CoreTest
	{
		/// <summary>A new player's start, to the main menu once the game is loaded behind it.</summary>
		internal static void LoadTheMainMenu()
		{
			Start.StartTests.FirstMocks.Forget();
			// A new start, as a new process's: no pooled prefab of an earlier one (the first scene, Downloading,
			// clears them), and the town welcomes the player again (once a process).
			PrefabsPoolManager.Instance.Clear();
			typeof(TownWorld).GetField("welcomeWasShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			EngineHost.Run(30f);
		}

		/// <summary>
		/// Runs the body with the profile's switches replaced by these, and puts them back (the
		/// profile loads once a process).
		/// </summary>
		internal static void WithSwitches(System.Action body, params string[] switches)
		{
			string[] kept = ProfileSettings.Switches;
			ProfileSettings.Switches = switches;
			try
			{
				body();
			}
			finally
			{
				ProfileSettings.Switches = kept;
			}
		}

		/// <summary>A new player's start, through the main menu's Play, to the town.</summary>
		internal static void PlayToTheTown()
		{
			LoadTheMainMenu();
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);
		}

		/// <summary>A saved game's progress: the player in the town earns this XP and closes each level's popup.</summary>
		internal static void EarnXpInTheTown(int xp)
		{
			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			UserStats stats = statsService.GetStats();
			stats.GetStat<LeveledStat>(StatUnit.Xp).Add(xp);
			statsService.UpdateStats(stats);
			EngineHost.Run(3f);
			PopupManager popups = Context.Instance.GetObject<PopupManager>("popupManager");
			while (popups.Current is LevelUpPopup)
			{
				EngineHost.Tap(popups.Current.transform.Find("btnContinue").gameObject);
				EngineHost.Run(2f);
			}
		}

		/// <summary>A new player in the town enters the first mission, to its deployment.</summary>
		private static CombatManager PlayToTheFirstMission()
		{
			PlayToTheTown();
			return EnterTheMission(10001);
		}

		/// <summary>The player in the town enters the mission of that code, to its deployment.</summary>
		internal static CombatManager EnterTheMission(int code)
		{
			// As MissionController.Fight enters a mission: set up through the combat facade, then the world.
			MissionDefinition mission = SettingsModel.Instance.GetSettings<MapSettings>().GetMission(code);
			SetUpMissionResult setUp = Context.Instance.GetObject<CombatFacade>("combatFacade").TrySetUpMission(mission.Code, null);
			Assert.True(setUp.Success);
			Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").SwitchTo("Combat", new MissionData(mission, setUp.EnemyArmy, false));
			EngineHost.Run(30f);
			CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
			Assert.Equal(CombatState.Deploying, combat.State);
			return combat;
		}

		/// <summary>
		/// Runs the fight until the user's turn.
		/// </summary>
		private static void RunToTheUsersTurn(CombatManager combat)
		{
			for (int i = 0; i < 100 && !(combat.IsUserTurn && combat.CanSelectCombatAction); i++)
			{
				EngineHost.Run(0.5f);
			}
		}

		/// <summary>
		/// On each of the user's turns, taps his first squad that can still attack (the hero, once he
		/// has, waits for the others), then the opponent's first standing, until the fight ends; a
		/// chest that a fallen enemy leaves is opened by a tap.
		/// </summary>
		internal static void FightByTaps(CombatManager combat)
		{
			for (int i = 0; i < 400 && combat.State != CombatState.Finishing; i++)
			{
				EngineHost.Run(0.5f);
				foreach (SquadRewardChestController chest in Object.FindObjectsOfType<SquadRewardChestController>())
				{
					EngineHost.Tap(chest.View.CollidersContainer.transform.GetChild(0).gameObject);
				}
				if (combat.IsUserTurn && combat.CanSelectCombatAction)
				{
					EngineHost.Tap(combat.User.Units.First(unit => unit.CanAttack).squad.View.gameObject);
					EngineHost.Run(0.5f);
					EngineHost.Tap(combat.Opponent.Units.First(unit => !unit.Dead).squad.View.gameObject);
				}
			}
			EngineHost.Run(10f);
		}

		/// <summary>
		/// The squad of that deploy button deployed from its selector and walked in, then the fight started (its
		/// warning of few squads deployed accepted, where it shows).
		/// </summary>
		internal static void DeployAndStart(string button)
		{
			EngineHost.Tap(GameObject.Find(button));
			EngineHost.Run(1f);
			EngineHost.Tap(GameObject.Find("btnApply"));
			EngineHost.Run(10f);
			EngineHost.Tap(GameObject.Find("StartCombatBtn"));
			EngineHost.Run(1f);
			EngineHost.Tap(GameObject.Find("btnAccept"));
		}

		[Fact]
		public void AMissionFoughtWithTheTrainedSamuraiAndAFireballEndsInItsResultPopupAndGoesBackToTheMap()
		{
			CombatManager combat = PlayToTheFirstMission();
			MemoryAppender errors = new MemoryAppender { Threshold = Level.Error };
			((Hierarchy)LogManager.GetRepository()).Root.AddAppender(errors);
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			// The arena opponent's card is no part of a mission's HUD.
			Assert.Null(GameObject.Find("MPOpponentInfo"));

			// A new player deploys the samurai the barracks trains, then fights: his squad, then the bandit.
			EngineHost.Tap(GameObject.Find("AddInfantryBtn"));
			EngineHost.Run(1f);
			EngineHost.Tap(GameObject.Find("btnApply"));
			EngineHost.Run(1f);
			Assert.Equal(new[] { 6101 }, combat.User.Units.ConvertAll(unit => unit.Definition.Code));
			// The start is locked while his squad walks in: a tap on it starts nothing.
			EngineHost.Tap(GameObject.Find("StartCombatBtn"));
			EngineHost.Run(9f);
			Assert.Equal(CombatState.Deploying, combat.State);
			EngineHost.Tap(GameObject.Find("StartCombatBtn"));

			// On his first turn he buys a fireball and casts it on the bandit.
			RunToTheUsersTurn(combat);
			EngineHost.Tap(GameObject.Find("SelectSpellBtn"));
			EngineHost.Run(1f);
			EngineHost.Tap(GameObject.Find("btnApply"));
			EngineHost.Run(1f);
			EngineHost.Tap(combat.Opponent.Units[0].squad.View.gameObject);
			EngineHost.Run(5f);
			Assert.InRange(combat.Opponent.Units[0].Hp, 0, 35);
			FightByTaps(combat);

			CombatResultPopup result = GameObject.Find("CombatResultPopup(Clone)").GetComponent<CombatResultPopup>();
			Assert.True(result.Won);
			Assert.Equal("Victory!", result.transform.Find("title").GetComponent<UILabel>().text);
			Assert.Equal("Continue", result.transform.Find("BtnsCont/btnSingleContinue/_label").GetComponent<UILabel>().text);
			EngineHost.Tap(GameObject.Find("btnSingleContinue"));
			EngineHost.Run(3f);
			EngineHost.Tap(GameObject.Find("btnSingleContinue"));
			EngineHost.Run(30f);
			Assert.Equal("Map", switcher.CurrentWorldId);

			// Then the castle the camp discovers, with one samurai, to its result; no step of the fights failed.
			combat = EnterTheMission(10003);
			DeployAndStart("AddInfantryBtn");
			FightByTaps(combat);
			Assert.NotNull(GameObject.Find("CombatResultPopup(Clone)"));
			((Hierarchy)LogManager.GetRepository()).Root.RemoveAppender(errors);
			Assert.Empty(errors.GetEvents());
		}

		/// <summary>The deploying combat's Info: the categories popup opens over the paused combat and closes on a
		/// tap on its background, which puts the pause back.</summary>
		[Fact]
		public void TheCombatHUDsInfoOpensTheCategoriesPausedAndATapOnTheirBackgroundClosesThem()
		{
			CombatManager combat = PlayToTheFirstMission();
			EngineHost.Tap(GameObject.Find("InfoBtnContainer"));
			EngineHost.Run(2f);
			GameObject popup = GameObject.Find("CategoriesPopup(Clone)");
			Assert.NotNull(popup);
			Assert.True(combat.CombatPaused);

			EngineHost.Tap(popup.transform.Find("ScreenBlocker").GetChild(0).gameObject);
			EngineHost.Run(2f);
			Assert.Null(GameObject.Find("CategoriesPopup(Clone)"));
			Assert.False(combat.CombatPaused);
		}

		/// <summary>
		/// A squad of the player's fallen in the tower, once the first tutorial is over: on his next turn its
		/// balloon opens the revive popup; refused, the squad stays fallen; accepted with the gems, it stands
		/// again, and the fight goes on to its result.
		/// </summary>
		[Fact]
		public void AFallenSquadsBalloonOffersToReviveItForGemsAndTheFightGoesOn()
		{
			PlayToTheTown();
			for (int i = 0; i < 3; i++)
			{
				EngineHost.Tap(GameObject.Find("TutorialCharacterPopUp(Clone)/blocker"));
				EngineHost.Run(3f);
			}
			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			UserStats stats = statsService.GetStats();
			stats.GetStat<IStat>(StatUnit.Credits).Add(5);
			statsService.UpdateStats(stats);
			CombatManager combat = EnterTheMission(10002);
			for (int i = 0; i < 2; i++)
			{
				EngineHost.Tap(GameObject.Find("AddInfantryBtn"));
				EngineHost.Run(1f);
				EngineHost.Tap(GameObject.Find("btnApply"));
				EngineHost.Run(10f);
			}
			EngineHost.Tap(GameObject.Find("StartCombatBtn"));

			// On his first turn a bandit's blow fells his second samurai (it has no lives left); he attacks with
			// the first.
			RunToTheUsersTurn(combat);
			Unit fallen = combat.User.Units[1];
			fallen.ReceiveDamage(fallen.Hp);
			fallen.squad.GetHit(new HitResult { Succeded = true, Damage = 1 }, new HashSet<DamageType> { DamageType.Physical }, false);
			EngineHost.Tap(combat.User.Units[0].squad.View.gameObject);
			EngineHost.Run(0.5f);
			EngineHost.Tap(combat.Opponent.Units[0].squad.View.gameObject);
			EngineHost.Run(1f);
			RunToTheUsersTurn(combat);
			Transform balloon = fallen.squad.View.ResurrectBalloon.transform;
			Assert.True(balloon.Find("Container").gameObject.activeInHierarchy);

			EngineHost.Tap(balloon.Find("Container/ResurrectBtn").gameObject);
			EngineHost.Run(2f);
			Assert.True(combat.CombatPaused);
			PopupManager popups = Context.Instance.GetObject<PopupManager>("popupManager");
			EngineHost.Tap(Assert.IsType<ResurrectConfirmationPopup>(popups.Current).transform.Find("btnCancel").gameObject);
			EngineHost.Run(2f);
			Assert.True(fallen.Dead);
			Assert.False(combat.CombatPaused);

			EngineHost.Tap(balloon.Find("Container/ResurrectBtn").gameObject);
			EngineHost.Run(2f);
			EngineHost.Tap(popups.Current.transform.Find("btnAccept").gameObject);
			EngineHost.Run(2f);
			Assert.False(fallen.Dead);
			Assert.Equal(3, statsService.GetStats().GetStat<IStat>(StatUnit.Credits).Value);
			FightByTaps(combat);
			Assert.NotNull(GameObject.Find("CombatResultPopup(Clone)"));
		}

		/// <summary>The deploy's infantry out of stock: the new player's two samurai deployed, a third is bought for its
		/// coins (item-config) and deployed.</summary>
		[Fact]
		public void AnInfantrySquadDeployedWithNoneInStockIsBoughtForItsCoins()
		{
			CombatManager combat = PlayToTheFirstMission();
			GameUserStatsFacade stats = Context.Instance.GetObject<GameUserStatsFacade>("userStatsFacade");
			int coins = stats.GetValue(StatUnit.Coins);
			for (int i = 0; i < 3; i++)
			{
				EngineHost.Tap(GameObject.Find("AddInfantryBtn"));
				EngineHost.Run(1f);
				EngineHost.Tap(GameObject.Find("btnApply"));
				EngineHost.Run(1f);
			}
			Assert.Equal(3, combat.User.Units.Count);
			Assert.Equal(coins - 10, stats.GetValue(StatUnit.Coins));
		}

		/// <summary>The result's video button pressed twice once its rewards are shown: the double-reward video is
		/// asked for once, as the result closes.</summary>
		[Fact]
		public void TheResultsVideoButtonPressedTwiceAsksForTheVideoOnce()
		{
			CombatManager combat = PlayToTheFirstMission();
			DeployAndStart("AddInfantryBtn");
			FightByTaps(combat);
			CombatResultPopup result = GameObject.Find("CombatResultPopup(Clone)").GetComponent<CombatResultPopup>();
			int videos = 0;
			result.OnWatchVideo = () => videos++;
			EngineHost.Run(5f);

			result.OnRewardingAds();
			result.OnRewardingAds();
			Assert.Equal(1, videos);
		}
	}
}
