using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Loading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Town
{
	/// <summary>
	/// The starting town as Play reaches it: its items made into views under the items' root, and
	/// the jobs that a tap on one of them starts.
	/// </summary>
	public class TownItemsTests : CoreTest
	{
		/// <summary>
		/// The offline server's mocks go in once a process; each test starts without them.
		/// </summary>
		private class FirstMocks : MockHttpLoadingTask
		{
			public static void Forget()
			{
				done = false;
				HttpFactory.MockFactory = null;
			}
		}

		private static void PlayToTheTown()
		{
			FirstMocks.Forget();
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			EngineHost.Run(30f);
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);
		}

		[Fact]
		public void TheTownReachedFromPlayShowsEachOfItsItemsAndATapOnABuildingFocusesTheCameraOnIt()
		{
			PlayToTheTown();
			Assert.Equal(16, GameObject.Find("ItemsRoot").transform.childCount);
			var camera = (Camera3DController)CameraControllerProxy.Instance.GetController();
			Assert.False(camera.ShowingInterestPoint);

			EngineHost.Tap(GameObject.Find("ItemsRoot/Granary/Granary(Clone)/MainCollider"));
			EngineHost.Run(5f);

			Assert.True(camera.ShowingInterestPoint);
			Assert.Equal(camera.GetInterestPoint("2", true).WorldPosition, camera.MainCamera.transform.position);
		}

		[Fact]
		public void TheUpgradeOfABuildingsContextMenuTakesItsCostAndSendsABuilderToIt()
		{
			PlayToTheTown();
			EngineHost.Tap(GameObject.Find("ItemsRoot/RiceField/RiceField(Clone)/MainCollider"));
			EngineHost.Run(5f);

			EngineHost.Tap(GameObject.Find("btnAction"));
			EngineHost.Run(5f);

			Assert.Equal("Upgrading", Context.Instance.GetObject<GameItemFacade>("itemFacade").GetCurrentBaseStateName(1));
			Assert.Equal("0", GameObject.Find("UI Root/hudPanel/TownHUD(Clone)/HUDCurrencyController/coins").GetComponent<UILabel>().text);
			Assert.NotNull(GameObject.Find("ItemsRoot/Constructor").GetComponent<ConstructorController>());
		}
	}
}
