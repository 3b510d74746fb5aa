using AssemblyCSharp.Tests.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class CombatTestScenesTests : CoreTest
	{
		private static void TapButton(string text)
		{
			EngineHost.TapGuiButton(text);
			EngineHost.Frame();
			EngineHost.Frame();
		}

		[Fact]
		public void TheCombatAnimationTestPlacesTheFighterItsButtonsPick()
		{
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("CombatAnimationTest");
			EngineHost.Frame();
			EngineHost.Frame();
			Assert.Contains("Archer", EngineHost.GuiButtons);

			TapButton("Samurai");
			TapButton("Level 2");
			TapButton("Swap Teams");

			Transform root = ItemsRootController.Instance.transform;
			Assert.Equal(1, root.childCount);
			Assert.Equal("SamuraiLvl2-Blue(Clone)", root.GetChild(0).name);
			Assert.NotNull(root.GetChild(0).GetComponent<ActorViewController>());
		}

		[Fact]
		public void TheUnitsAnimationTestShowsTheUnitInTheLevelAndColourItsButtonsPick()
		{
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("UnitsAnimationTest");
			EngineHost.Frame();
			EngineHost.Frame();

			TapButton("Samurai");
			TapButton("Level2");
			TapButton("Red");
			TapButton("Toggle Card");

			Transform root = ItemsRootController.Instance.transform;
			Assert.Equal(1, root.childCount);
			Assert.Equal("SamuraiLvl2-Red(Clone)", root.GetChild(0).name);
			Assert.False(GameObject.Find("UnitsAnimationTest").GetComponent<UnitsAnimationTestController>().card.Visible);
		}
	}
}
