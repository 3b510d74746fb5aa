using AssemblyCSharp.Tests.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class ArenaTests : CoreTest
	{
		[Fact]
		public void TheArenaTappedInTheTownOfANewPlayerShowsThatTheArenaIsLocked()
		{
			Start.StartTests.FirstMocks.Forget();
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			EngineHost.Run(30f);
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);

			EngineHost.Tap(GameObject.Find("ItemsRoot/Arena/Arena(Clone)/MainCollider"));
			EngineHost.Run(5f);

			GameObject popup = GameObject.Find("lockedFeaturesPopup(Clone)");
			Assert.Equal("Arena", popup.GetComponent<LockedFeaturesPopup>().Features);
			Assert.True(popup.activeInHierarchy);
		}
	}
}
