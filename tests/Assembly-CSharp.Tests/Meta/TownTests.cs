using System.Linq;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.World;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.Facades.SummonBalls;
using Calnorex.Game.Facades.Users;
using Calnorex.Game.Models.Units;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The town that Play opens from the main loading scene, as the player starts it.
	/// </summary>
	public class TownTests : CoreTest
	{
		private PopupManager popups;

		private void StartTown()
		{
			Combat.SquadCombatTests.PlayToTheTown();
			popups = Context.Instance.GetObject<PopupManager>("popupManager");
		}

		/// <summary>
		/// The XP that takes the player to level 2 opens the level-up popup on the town's HUD, with
		/// that level's rewards; a tap once they are shown closes it.
		/// </summary>
		[Fact]
		public void ThePlayerLevellingUpInTheTownSeesTheLevelUpPopup()
		{
			StartTown();
			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			UserStats stats = statsService.GetStats();
			stats.GetStat<LeveledStat>(StatUnit.Xp).Add(60);

			statsService.UpdateStats(stats);
			EngineHost.Run(5f);

			LevelUpPopup popup = popups.Current as LevelUpPopup;
			Assert.NotNull(popup);
			Assert.Equal(2, popup.CurrentLevel);
			Assert.Equal("Level 2", popup.transform.Find("level").GetComponent<UILabel>().text);
			Assert.Equal("Continue", popup.transform.Find("btnContinue/_label").GetComponent<UILabel>().text);
			Assert.Equal("x10", Assert.Single(popup.RewardsGrid.GetComponentsInChildren<LevelUpItem>()).transform.Find("count").GetComponent<UILabel>().text);
			popup.ContinuePressed();
			EngineHost.Run(2f);
			Assert.False(popups.Current is LevelUpPopup);
		}

		/// <summary>
		/// The town's sidebar, and its item that shows that text tapped.
		/// </summary>
		private void OpenFromTheSidebar(string text)
		{
			((TownHUDController)Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentHud).ShowSidebarPopup();
			EngineHost.Run(2f);
			EngineHost.Tap(popups.Current.GetComponentsInChildren<SidebarItemView>().Single(view => view.transform.Find("label").GetComponent<UILabel>().text == text).gameObject);
			EngineHost.Run(3f);
		}

		/// <summary>
		/// The town's sidebar stands on the screen's left edge over its height, 65 short of the top
		/// and of the bottom; the collect sidebar on its right edge over the whole height.
		/// </summary>
		[Fact]
		public void TheTownsSidebarsStandUprightOverTheScreensHeight()
		{
			StartTown();
			var hud = (TownHUDController)Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentHud;
			hud.ShowSidebarPopup();
			EngineHost.Run(2f);
			Assert.Equal(720 - 2 * 65, popups.Current.transform.Find("Anchor").GetComponent<UIWidget>().height);
			((SidebarPopup)popups.Current).ClickClose();
			EngineHost.Run(2f);

			hud.ShowCollectSidebarPopup();
			EngineHost.Run(2f);
			Assert.IsType<SidebarCollect>(popups.Current);
			Assert.Equal(720, popups.Current.transform.Find("Anchor").GetComponent<UIWidget>().height);
		}

		/// <summary>
		/// The sidebar's daily reward shows each day's reward; today's, the first day's, is
		/// collected there.
		/// </summary>
		[Fact]
		public void TheSidebarsDailyRewardShowsEachDaysRewardAndTodaysIsCollected()
		{
			StartTown();
			OpenFromTheSidebar("Daily reward");

			DailyRewardItemView[] days = popups.Current.GetComponentsInChildren<DailyRewardItemView>();
			Assert.Equal(7, days.Length);
			Assert.Equal("Day 1", days[0].transform.Find("DayCollect").GetComponent<UILabel>().text);
			Assert.Equal("x50", days[0].transform.Find("CostCollect").GetComponent<UILabel>().text);
			Assert.Equal("Day 2", days[1].transform.Find("Day").GetComponent<UILabel>().text);
			EngineHost.Tap(days[0].CollectBtn);
			EngineHost.Run(1f);
			Assert.True(days[0].Slot.Collected);
			Assert.True(days[0].transform.Find("Day").gameObject.activeSelf);
		}

		/// <summary>
		/// The sidebar's cinematics list the intro (the hero's awakening is locked yet); playing it
		/// hides the world and the popup under the cinematic, and shows them again when it ends.
		/// </summary>
		[Fact]
		public void TheIntroIsReplayedFromTheSidebarsCinematics()
		{
			StartTown();
			OpenFromTheSidebar("Cinematics");
			CinematicsPopup cinematics = (CinematicsPopup)popups.Current;
			CinematicsPopupItem intro = cinematics.ItemsGrid.GetComponentsInChildren<CinematicsPopupItem>().Single();
			Assert.Equal("Intro", intro.ItemInfo.LocalizationReplaceObj["cinematicName"]);
			Assert.Equal("The beginning", intro.transform.Find("name").GetComponent<UILabel>().text);

			intro.PlayPressed();
			EngineHost.Run(3f);

			Assert.NotNull(Object.FindObjectOfType<BaseCinematic>());
			Assert.False(cinematics.MainContainer.activeSelf);
			EngineHost.Run(20f);
			Assert.Null(Object.FindObjectOfType<BaseCinematic>());
			Assert.True(cinematics.MainContainer.activeSelf);
		}

		/// <summary>
		/// A new player ends the first tutorials and wakes his hero at the altar (a credit speeds
		/// his waking up); the altar then opens the hero's popup.
		/// </summary>
		private HeroPopup OpenTheHeroAtHisAltar()
		{
			StartTown();
			for (TutorialCharacterPopUp guide; (guide = Object.FindObjectOfType<TutorialCharacterPopUp>()) != null; EngineHost.Run(1f))
			{
				EngineHost.Tap(guide.gameObject);
			}
			GameObject altar = GameObject.Find("ItemsRoot/ShogunAltar/ShogunAltar(Clone)/MainCollider");
			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			UserStats stats = statsService.GetStats();
			stats.GetStat<Stat>(StatUnit.Credits).Add(1);
			statsService.UpdateStats(stats);
			EngineHost.Tap(altar);
			EngineHost.Run(5f);
			Assert.True(Context.Instance.GetObject<GameItemFacade>("itemFacade").TryInteract(5, "accelerate").Success);
			EngineHost.Tap(altar);
			EngineHost.Run(5f);
			EngineHost.Tap(altar);
			EngineHost.Run(5f);
			return (HeroPopup)popups.Current;
		}

		/// <summary>
		/// The hero's armor tab shows the armor he wears; the naginata, the heavy weapon, bought in
		/// the hero's popup (its 50 coins paid) is equipped at once and completes an achievement,
		/// whose 100 coins the player collects from the sidebar, once.
		/// </summary>
		[Fact]
		public void TheHeroEquippedAtHisAltarCompletesAnAchievementCollectedFromTheSidebar()
		{
			HeroPopup hero = OpenTheHeroAtHisAltar();
			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			EngineHost.Tap(hero.EquipmentTypeToggles[1].gameObject);
			EngineHost.Run(1f);
			Assert.Equal("Haramaki", hero.transform.Find("selectedEquipment").GetComponent<UILabel>().text);
			EngineHost.Tap(hero.EquipmentTypeToggles[0].gameObject);
			EngineHost.Run(1f);
			EngineHost.Tap(hero.WeaponFilterToggles[2].gameObject);
			EngineHost.Run(1f);
			HeroPopupItem naginata = Assert.Single(hero.ItemsGrid.GetComponentsInChildren<HeroPopupItem>(), item => !item.IsEmpty);
			Assert.Equal("Naginata", naginata.ItemInfo.ViewDef.Name);
			Assert.Equal("Level 1", hero.transform.Find("level").GetComponent<UILabel>().text);
			EngineHost.Tap(naginata.BtnMainContainer);
			EngineHost.Run(1f);
			Assert.False(hero.SelectedEquipmentEquipContainer.activeSelf);
			Assert.Equal("Naginata", hero.transform.Find("selectedEquipment").GetComponent<UILabel>().text);
			Assert.Equal("50", hero.SelectedEquipmentBuyContainer.transform.Find("cost/costHolder/CardCostIcon(Clone)/quantity").GetComponent<UILabel>().text);
			EngineHost.Tap(hero.SelectedEquipmentBuyContainer.transform.Find("btnBuy").gameObject);
			EngineHost.Run(1f);
			Assert.Equal(50, statsService.GetStats().GetStat<IStat>(StatUnit.Coins).Value);
			Assert.True(naginata.ItemInfo.Equipped);
			hero.ApplyPressed();
			EngineHost.Run(2f);
			OpenFromTheSidebar("Achievements");
			AchievementItemView first = popups.Current.GetComponentsInChildren<AchievementItemView>().First();
			Assert.Equal("Well equipped", first.transform.Find("title").GetComponent<UILabel>().text);
			Assert.Equal("100%", first.transform.Find("progressBar/_amount").GetComponent<UILabel>().text);
			Assert.True(popups.Current.transform.Find("Tab0").GetComponent<UIToggle>().value);
			Assert.True(popups.Current.transform.Find("Tab0/sign").gameObject.activeSelf);
			Assert.False(popups.Current.transform.Find("Tab2/sign").gameObject.activeSelf);
			GameObject collect = first.transform.Find("collectGroup/btnCollect").gameObject;

			EngineHost.Tap(collect);
			EngineHost.Run(1f);
			EngineHost.Tap(collect);
			EngineHost.Run(1f);

			Assert.Equal(150, statsService.GetStats().GetStat<IStat>(StatUnit.Coins).Value);
			Assert.False(first.transform.Find("collectGroup").gameObject.activeSelf);
		}

		/// <summary>
		/// The info of the hero's katana, from his popup: its name, rarity and bonuses.
		/// </summary>
		[Fact]
		public void TheInfoOfTheHerosGearShowsItsNameRarityAndBonuses()
		{
			HeroPopup hero = OpenTheHeroAtHisAltar();
			HeroPopupItem katana = hero.ItemsGrid.GetComponentsInChildren<HeroPopupItem>().Single(item => !item.IsEmpty && item.ItemInfo.ViewDef.Name == "Katana");
			EngineHost.Tap(katana.BtnInfoContainer);
			EngineHost.Run(3f);

			Transform info = Assert.IsType<HeroEquipmentInfoPopup>(popups.Current).transform;
			Assert.Equal("Katana", info.Find("name").GetComponent<UILabel>().text);
			Assert.Equal("Common", info.Find("rarity").GetComponent<UILabel>().text);
			Assert.Equal("Damage 1-2", info.Find("Bonuses/damage").GetComponent<UILabel>().text);
		}

		/// <summary>
		/// The mission of that flag on the map fought by taps, the squad and the hero deployed: each
		/// turn a ready one of the player's strikes the first enemy; the result's button ends it.
		/// Returns the counts of the result's reward rows.
		/// </summary>
		private string[] FightTheMission(string flag)
		{
			EngineHost.Tap(GameObject.Find("Map/MapManager/" + flag));
			EngineHost.Run(5f);
			EngineHost.Tap(popups.Current.transform.Find("FrontFace/btn").gameObject);
			EngineHost.Run(20f);
			CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
			EngineHost.Tap(GameObject.Find("AddInfantryBtn"));
			EngineHost.Run(1f);
			EngineHost.Tap(GameObject.Find("btnApply"));
			EngineHost.Run(10f);
			EngineHost.Tap(GameObject.Find("StartCombatBtn"));
			EngineHost.Run(1f);
			if (popups.Current is GenericConfirmationPopup)
			{
				EngineHost.Tap(popups.Current.transform.Find("btConfirmation/btnAccept").gameObject);
			}
			Combat.SquadCombatTests.FightByTaps(combat);
			CombatResultPopup result = (CombatResultPopup)popups.Current;
			Assert.True(result.Won);
			string[] rows = result.RewardsGrid.GetComponentsInChildren<CombatResultItem>().Select(row => row.transform.Find("count").GetComponent<UILabel>().text).ToArray();
			EngineHost.Tap(GameObject.Find("btnSingleContinue"));
			EngineHost.Run(30f);
			return rows;
		}

		/// <summary>
		/// A new player with his hero awake wins the camp and then the castle it discovers; the
		/// castle's XP takes him to level 2, whose popup he finds on the map, and whose coins he gets.
		/// His hero, a kill short of level 6 (a saved game's), reaches it in the camp and fights the
		/// castle at that level, his stats past the table's last level (5) going on by its loop. The
		/// camp's bandit leaves a chest, whose rice the player gets, a row of the camp's result.
		/// </summary>
		[Fact]
		public void ThePlayerWinningTheCampAndItsCastleSeesTheLevelUpPopupOnTheMap()
		{
			OpenTheHeroAtHisAltar().ApplyPressed();
			EngineHost.Run(2f);
			EngineHost.Tap(GameObject.Find("btnMap"));
			EngineHost.Run(20f);

			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			UserStats stats = statsService.GetStats();
			stats.GetStat<LeveledStat>(StatUnit.HeroXp).Add(1498);
			statsService.UpdateStats(stats);
			IStockService stock = Context.Instance.GetObject<IStockService>("stockService");
			int rice = stock.GetQuantity(GameStockFacade.FoodCode);
			string chest = Assert.Single(FightTheMission("territory1001/mission10001"));
			Assert.InRange(stock.GetQuantity(GameStockFacade.FoodCode), rice + 10, rice + 20);
			Assert.Equal("x" + (stock.GetQuantity(GameStockFacade.FoodCode) - rice), chest);
			Assert.Null(popups.Current);
			Assert.Equal(6, Context.Instance.GetObject<HeroFacade>("heroFacade").GetCurrentLevel());
			int coins = statsService.GetStats().GetStat<IStat>(StatUnit.Coins).Value;
			FightTheMission("territory1002/mission10003");

			Assert.Equal("Map", Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentWorldId);
			Assert.Equal(2, ((LevelUpPopup)popups.Current).CurrentLevel);
			// The castle's 20 paid, its 100 and level 2's 10 given.
			Assert.Equal(coins - 20 + 100 + 10, statsService.GetStats().GetStat<IStat>(StatUnit.Coins).Value);
		}

		/// <summary>
		/// The hero's customization, from his popup, refuses an empty name, and warns of it while the
		/// name typed is empty; it keeps the one given, and the heroine chosen.
		/// </summary>
		[Fact]
		public void TheHeroesCustomizationRefusesAnEmptyName()
		{
			HeroPopup hero = OpenTheHeroAtHisAltar();
			EngineHost.Tap(hero.transform.Find("btnCustomize").gameObject);
			EngineHost.Run(3f);
			HeroCustomizationPopup customization = (HeroCustomizationPopup)popups.Current;
			GameObject apply = customization.transform.Find("btnApply").gameObject;

			customization.UserNickname.value = "";
			Assert.True(customization.EmptyNicknameContainer.activeSelf);
			Assert.Equal("Enter a name", customization.EmptyNicknameContainer.transform.Find("_label").GetComponent<UILabel>().text);
			EngineHost.Tap(apply);
			EngineHost.Run(2f);
			Assert.Same(customization, popups.Current);
			customization.UserNickname.value = "Kenji";
			Assert.False(customization.EmptyNicknameContainer.activeSelf);
			EngineHost.Tap(customization.transform.Find("FemaleSelector").gameObject);
			EngineHost.Run(1f);
			EngineHost.Tap(apply);
			EngineHost.Run(3f);

			Assert.Same(hero, popups.Current);
			Assert.Equal("Kenji", Context.Instance.GetObject<UserFacade>("userFacade").GetNickname());
			Assert.Equal(HeroGender.Female, Context.Instance.GetObject<HeroFacade>("heroFacade").GetCustomizationInfo().Gender);
		}

		/// <summary>
		/// The town left for the map and come back to has its altar anew; the hero customized then is
		/// made again at that altar only, the altar left behind making none.
		/// </summary>
		[Fact]
		public void TheHeroCustomizedAfterAVisitToTheMapIsMadeAgainAtTheAltarOnly()
		{
			StartTown();
			EngineHost.Tap(GameObject.Find("btnMap"));
			EngineHost.Run(20f);
			EngineHost.Tap(GameObject.Find("UI Root/hudPanel/MapHUD(Clone)/bottomCenterAnchor/btnTown"));
			EngineHost.Run(20f);
			int heroes = Object.FindObjectsOfType<AvatarController>().Length;

			HeroFacade heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
			CustomizationInfo look = heroFacade.GetCustomizationInfo();
			look.Gender = HeroGender.Female;
			Assert.True(heroFacade.SetCustomizationInfo(look).Success);
			EngineHost.Run(2f);

			Assert.Equal(heroes, Object.FindObjectsOfType<AvatarController>().Length);
		}

		/// <summary>
		/// The hero's share button opens his level-up screen, whose own share button shares a
		/// picture of the screen through the device, and closes the screen.
		/// </summary>
		[Fact]
		public void TheHerosShareButtonSharesAPictureOfHisLevelUpScreen()
		{
			HeroPopup hero = OpenTheHeroAtHisAltar();
			Assert.True(hero.BtnScreenshot.activeSelf);
			EngineHost.Tap(hero.BtnScreenshot);
			EngineHost.Run(5f);

			ShogunLevelUp screen = Object.FindObjectOfType<ShogunLevelUp>();
			// The hero's level 1 compares with itself: no stat went up.
			Assert.False(screen.HealthArrow.gameObject.activeSelf);
			Assert.Equal("Level 1", screen.transform.Find("texts/level").GetComponent<UILabel>().text);
			EngineHost.Tap(screen.BtnScreenshot);
			EngineHost.Run(15f);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "share.png")));
			Assert.Null(Object.FindObjectOfType<ShogunLevelUp>());
		}

		/// <summary>
		/// The summon ball shrine of a new game, whose territories are not conquered yet, shows
		/// the locked feature's promo, which its button closes.
		/// </summary>
		[Fact]
		public void TheSummonBallShrineOfANewGameShowsItsLockedFeature()
		{
			StartTown();
			EngineHost.Tap(GameObject.Find("ItemsRoot/SummonBallShrine/SummonBallShrine(Clone)/MainCollider"));
			EngineHost.Run(3f);

			LockedFeaturesPopup promo = (LockedFeaturesPopup)popups.Current;
			Assert.Equal("SummonBalls", promo.Features);
			Assert.True(promo.gameObject.activeInHierarchy);
			EngineHost.Tap(promo.transform.Find("btnOk").gameObject);
			EngineHost.Run(2f);
			Assert.Null(popups.Current);
		}

		/// <summary>
		/// Once the summon balls' tutorial raises its counter, the shrine draws its offer and
		/// opens the shop with its three balls; one bought for gems plays its cinematic, whose
		/// button shows the units summoned and then ends it, and the units go to the war temple.
		/// </summary>
		[Fact]
		public void ASummonBallBoughtAtTheShrinePlaysItsCinematicAndSummonsItsUnits()
		{
			StartTown();
			Context.Instance.GetObject<CounterFacade>("counterFacade").IncrementCounter(SummonBallFacade.TutorialCounter);
			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			UserStats stats = statsService.GetStats();
			stats.GetStat<Stat>(StatUnit.Credits).Add(20);
			statsService.UpdateStats(stats);
			IStockService stock = Context.Instance.GetObject<IStockService>("stockService");
			int units = stock.GetStorageUsedCapacity("warTemple");
			EngineHost.Run(1f);
			EngineHost.Tap(GameObject.Find("ItemsRoot/SummonBallShrine/SummonBallShrine(Clone)/MainCollider"));
			EngineHost.Run(3f);
			SummonBallsPopup shop = (SummonBallsPopup)popups.Current;
			SummonBallSlotView[] balls = shop.SlotsGrid.GetComponentsInChildren<SummonBallSlotView>();
			Assert.Equal(3, balls.Length);
			// Each ball's name and price in gems (the offer comes in a random order).
			Assert.Equal("Bronze ball 5, Gold ball 20, Silver ball 10", string.Join(", ", balls.Select(ball => ball.transform.Find("name").GetComponent<UILabel>().text + " " + ball.transform.Find("BtnGO/cost").GetComponent<UILabel>().text).OrderBy(text => text)));

			EngineHost.Tap(balls[0].BtnGO);
			EngineHost.Run(5f);
			SummonBallsCinematic cinematic = Object.FindObjectOfType<SummonBallsCinematic>();
			EngineHost.Tap(cinematic.BtnOk);
			EngineHost.Run(10f);
			EngineHost.Tap(cinematic.BtnOk);
			EngineHost.Run(10f);

			Assert.Null(Object.FindObjectOfType<SummonBallsCinematic>());
			Assert.True(statsService.GetStats().GetStat<IStat>(StatUnit.Credits).Value < 20);
			Assert.True(stock.GetStorageUsedCapacity("warTemple") > units);
		}
	}
}
