using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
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

		[Fact]
		public void TheMenusSoundAndMusicTogglesMuteAndKeepTheMute()
		{
			FirstMocks.Forget();
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			EngineHost.Run(30f);
			var sounds = Context.Instance.GetObject<SoundManager>();
			Assert.False(sounds.SoundsMuted);

			// The click a tap delivers: the toggle switches, then the button calls the menu.
			GameObject.Find("UI Root/MainMenu/Right/btnSound").SendMessage("OnClick");
			GameObject.Find("UI Root/MainMenu/Right/btnMusic").SendMessage("OnClick");

			Assert.True(sounds.SoundsMuted && UserPrefs.SoundMuted);
			Assert.True(sounds.MusicsMuted && UserPrefs.MusicMuted);
		}
	}
}
