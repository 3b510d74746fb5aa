/*
 * Drives the game's animation test scenes and its test fight and training modes through the engine
 * host, and checks what each one shows. OpenScene installs the player's scene builder before
 * loading a scene, and TapButton presses the scene's GUI buttons. Both then run two frames, so the
 * load or the tap has taken effect before the next assertion. ShownView expects exactly one view
 * under the items root, so each pick must replace the earlier view rather than add to it. The mode
 * tests start from the main menu with only the named switches set, and WithSwitches puts the
 * profile's switches back afterwards.
 */
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Unity;
using Calnorex.Game.Combat;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class CombatTestScenesTests : CoreTest
	{
		private static void TapButton(string text)
		{
			// The caller asserts right after this call, so two frames are run for the tap's result
			// to be in place.
			EngineHost.TapGuiButton(text);
			EngineHost.Frame();
			EngineHost.Frame();
		}

		private static void OpenScene(string scene)
		{
			// The builder is set before LoadScene, so the scene loaded next is built with the
			// player's scenes.
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene(scene);
			EngineHost.Frame();
			EngineHost.Frame();
		}

		/// <summary>The one view under the items root, of that name.</summary>
		private static Transform ShownView(string name)
		{
			Transform root = ItemsRootController.Instance.transform;
			// Fails on any second child, which catches a pick that adds a view instead of
			// replacing one.
			Assert.Equal(1, root.childCount);
			Assert.Equal(name, root.GetChild(0).name);
			return root.GetChild(0);
		}

		[Fact]
		public void TheCombatAnimationTestPlacesTheFighterItsButtonsPick()
		{
			OpenScene("CombatAnimationTest");
			// The button list is read before any tap, straight from the freshly opened scene.
			Assert.Contains("Archer", EngineHost.GuiButtons);

			TapButton("Samurai");
			TapButton("Level 2");
			TapButton("Swap Teams");

			// Samurai, level 2 and the team swap together give the blue samurai's level-2 view.
			Assert.NotNull(ShownView("SamuraiLvl2-Blue(Clone)").GetComponent<ActorViewController>());

			// With an archer facing him, the attack and its reaction play over and over: each attack's clips raise
			// their start and end (the combat controller's events, which the test's animator takes on).
			TapButton("Archer#2");
			int starts = 0;
			// The handlers are added only after Archer#2, so only events from the looping fight
			// are counted; other event names add nothing.
			foreach (AnimationEventController clips in ItemsRootController.Instance.GetComponentsInChildren<AnimationEventController>())
			{
				clips.OnAnimationEvent += e => starts += e == "start" ? 1 : 0;
			}
			EngineHost.Run(20f);
			// Six or more starts in 20 s shows the attack repeats rather than playing once.
			Assert.InRange(starts, 6, 100);
		}

		[Fact]
		public void TheUnitsAnimationTestShowsTheUnitInTheLevelAndColourItsButtonsPick()
		{
			OpenScene("UnitsAnimationTest");

			TapButton("Samurai");
			TapButton("Level2");
			TapButton("Red");
			TapButton("Toggle Card");

			ShownView("SamuraiLvl2-Red(Clone)");
			Assert.False(GameObject.Find("UnitsAnimationTest").GetComponent<UnitsAnimationTestController>().card.Visible);
		}

		/// <summary>
		/// A dragon picked on the units animation test plays on the dragon's animator.
		/// </summary>
		[Fact]
		public void TheUnitsAnimationTestsDragonPlaysOnTheDragonsAnimator()
		{
			OpenScene("UnitsAnimationTest");
			// The dragon gets no button until its name is added to the controller's list.
			GameObject.Find("UnitsAnimationTest").GetComponent<UnitsAnimationTestController>().unitsNames.Add("Dragon{0}");

			TapButton("Dragon");

			RuntimeAnimatorController dragon = AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Characters/Dragons/DragonAnim").GetComponent<Animator>().runtimeAnimatorController;
			// Same compares the instance: the view's animator must use the controller of the
			// DragonAnim prefab itself.
			Assert.Same(dragon, ShownView("DragonLvl1(Clone)").GetComponentInChildren<Animator>().runtimeAnimatorController);
		}

		/// <summary>
		/// A dragon picked on the combat animation test fights on the dragon's animator.
		/// </summary>
		[Fact]
		public void TheCombatAnimationTestsDragonFightsOnTheDragonsAnimator()
		{
			OpenScene("CombatAnimationTest");
			GameObject.Find("CombatAnimationTest").GetComponent<CombatAnimationTestController>().unitsNames.Add("Dragon{0}");

			TapButton("Dragon{0}");

			RuntimeAnimatorController dragon = AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Characters/Dragons/DragonAnim").GetComponent<Animator>().runtimeAnimatorController;
			Assert.Same(dragon, ShownView("DragonLvl1(Clone)").GetComponentInChildren<Animator>().runtimeAnimatorController);
		}

		[Fact]
		public void TheTestFightModeStartsFromPlayIntoItsFightWhichFightsItselfAndQuits()
		{
			SquadCombatTests.LoadTheMainMenu();
			SquadCombatTests.WithSwitches(() =>
			{
				EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
				EngineHost.Run(30f);
				Assert.Equal("Combat", Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentWorldId);
				CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
				Assert.True(combat.IsTestFightMode);

				// No taps are made here: the fight plays itself until it finishes and requests the
				// quit.
				EngineHost.Run(120f);
				Assert.Equal(CombatState.Finishing, combat.State);
				Assert.True(EngineHost.QuitRequested);
			}, "test.skipServer", "test.fightMode");
		}

		[Fact]
		public void TheTrainingModeStartsFromPlayIntoTheTrainingArenaAndGoesBackToTheTown()
		{
			SquadCombatTests.LoadTheMainMenu();
			SquadCombatTests.WithSwitches(() =>
			{
				EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
				EngineHost.Run(30f);
				WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
				Assert.Equal("Combat", switcher.CurrentWorldId);
				CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
				Assert.Equal("trainingarena", combat.CustomCombatDef.Name);

				// One infantry squad is deployed and the fight is won by taps; then Continue on
				// the result leads back to the town.
				SquadCombatTests.DeployAndStart("AddInfantryBtn");
				SquadCombatTests.FightByTaps(combat);
				EngineHost.Tap(GameObject.Find("btnSingleContinue"));
				EngineHost.Run(30f);
				Assert.Equal("Town", switcher.CurrentWorldId);
			}, "test.skipServer", "test.trainingMode");
		}
	}
}
