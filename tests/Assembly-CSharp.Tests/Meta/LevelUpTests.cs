using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Game.Loading;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Utils.Web;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The town that Play opens from the main loading scene, as the player starts it.
	/// </summary>
	public class LevelUpTests : CoreTest
	{
		private class Mocks : MockHttpLoadingTask
		{
			public static void Forget()
			{
				done = false;
				HttpFactory.MockFactory = null;
			}
		}

		/// <summary>
		/// The XP that takes the player to level 2 opens the level-up popup on the town's HUD, with
		/// that level's rewards; a tap once they are shown closes it.
		/// </summary>
		[Fact]
		public void ThePlayerLevellingUpInTheTownSeesTheLevelUpPopup()
		{
			Mocks.Forget();
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			EngineHost.Run(30f);
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);
			IUserStatsService statsService = Context.Instance.GetObject<IUserStatsService>("userStatsService");
			UserStats stats = statsService.GetStats();
			stats.GetStat<LeveledStat>(StatUnit.Xp).Add(60);

			statsService.UpdateStats(stats);
			EngineHost.Run(5f);

			PopupManager popups = Context.Instance.GetObject<PopupManager>("popupManager");
			LevelUpPopup popup = popups.Current as LevelUpPopup;
			Assert.NotNull(popup);
			Assert.Equal(2, popup.CurrentLevel);
			Assert.Single(popup.RewardsGrid.GetComponentsInChildren<LevelUpItem>());
			popup.ContinuePressed();
			EngineHost.Run(2f);
			Assert.False(popups.Current is LevelUpPopup);
		}
	}
}
