using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Loading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Account
{
	public class MainMenuTests : CoreTest
	{
		/// <summary>
		/// The offline server's mocks go in once a process; the test starts without them.
		/// </summary>
		private class FirstMocks : MockHttpLoadingTask
		{
			public static void Forget()
			{
				done = false;
				HttpFactory.MockFactory = null;
			}
		}

		/// <summary>
		/// The player's start, until the main menu shows.
		/// </summary>
		private static void StartToTheMenu()
		{
			FirstMocks.Forget();
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			EngineHost.Run(30f);
		}

		[Fact]
		public void TheMenusSoundAndMusicTogglesMuteAndKeepTheMute()
		{
			StartToTheMenu();
			var sounds = Context.Instance.GetObject<SoundManager>();
			Assert.False(sounds.SoundsMuted);

			// The click a tap delivers: the toggle switches, then the button calls the menu.
			GameObject.Find("UI Root/MainMenu/Right/btnSound").SendMessage("OnClick");
			GameObject.Find("UI Root/MainMenu/Right/btnMusic").SendMessage("OnClick");

			Assert.True(sounds.SoundsMuted && UserPrefs.SoundMuted);
			Assert.True(sounds.MusicsMuted && UserPrefs.MusicMuted);
		}

		[Fact]
		public void TheBackKeyAsksToQuitAndOnlyTheConfirmationQuits()
		{
			StartToTheMenu();

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Run(0.5f);
			Popup popup = Context.Instance.GetObject<PopupManager>("popupManager").Current;
			Assert.IsType<GenericConfirmationPopup>(popup);
			popup.transform.Find("btConfirmation/btnCancel").SendMessage("OnClick");
			EngineHost.Frame();
			Assert.False(EngineHost.QuitRequested);

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Run(0.5f);
			Context.Instance.GetObject<PopupManager>("popupManager").Current.transform.Find("btConfirmation/btnAccept").SendMessage("OnClick");
			EngineHost.Run(1f);
			Assert.True(EngineHost.QuitRequested);
		}
	}
}
