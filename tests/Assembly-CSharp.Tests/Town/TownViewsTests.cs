/*
 * Tests of the town's views: each test first loads a small context from an XML string, then gets
 * objects from Context.Instance by the ids that string gives, so the load must come before any
 * lookup. A test builds a view of a prefab through the item view factory and then drives it in one
 * of three ways: with clip events sent straight to the animator's object, with tasks handed to the
 * context's task manager, or with engine frames and time advanced through EngineHost. Coroutines
 * that need no engine time are run synchronously by Run.
 */
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Actors.Triggers;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Cam;
using Calnorex.Commons.Tasks.Effects;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Loading;
using Calnorex.Game.Tasks.Camera;
using Calnorex.Game.Tasks.Characters;
using Calnorex.Game.Tasks.Units;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Town
{
	/// <summary>
	/// The views of the town's items and characters, made from their prefab files by the game's
	/// item view factory, and the tasks that animate them and float icons over them.
	/// </summary>
	public class TownViewsTests : CoreTest
	{
		/// <summary>
		/// The prefab that every factory-made view in these tests is built from.
		/// </summary>
		private const string Building = "GamePrefabs/Buildings/RiceField";

		/// <summary>
		/// Records the taps handed to it, as an item's strategy takes them.
		/// </summary>
		public class TapRecorder : InteractionStrategy
		{
			/// <summary>
			/// Starts at zero; the icon test expects exactly one after a single tap.
			/// </summary>
			public int Taps;

			public override void Tap(Vector3 hitPos)
			{
				// Counts every tap, whatever the hit position is.
				Taps++;
			}
		}

		private ItemViewFactory Factory()
		{
			// The ids here must match the lookups, "itemViewFactory" below and "taskManager" in
			// the tests.
			Load("<context>" +
				"<object id='actorsUpdater' class='ActorsUpdater'/>" +
				"<object id='itemViewFactory' class='Calnorex.Commons.Models.Items.Factories.ItemViewFactory'/>" +
				"<object id='taskManager' class='Calnorex.Commons.Tasks.TaskManager'/>" +
				"</context>");
			return Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
		}

		/// <summary>
		/// Runs a coroutine to its end, with the coroutines it yields, as the engine does.
		/// </summary>
		private static void Run(IEnumerator steps)
		{
			// Runs depth first: a yielded enumerator is run to its end before the outer one
			// resumes. Any other yielded value is skipped, so no engine time passes and a wait
			// yields nothing.
			while (steps.MoveNext())
			{
				if (steps.Current is IEnumerator)
				{
					Run((IEnumerator)steps.Current);
				}
			}
		}

		/// <summary>
		/// A clip of the view's animator sends an event, as Unity calls the receiver beside it.
		/// </summary>
		private static void ClipEvent(ActorViewController view, string eventName)
		{
			// SendMessage calls an AnimationEvent method on any component of the animator's
			// object, with the event name as its argument.
			view.Animator.gameObject.SendMessage("AnimationEvent", eventName);
		}

		[Fact]
		public void TheTownsCameraFocusesOnABuildingAndGoesBackWhereItWas()
		{
			// This context has input objects but no item view factory, because this test builds a
			// whole scene.
			Load("<context>" +
				"<object id='actorsUpdater' class='ActorsUpdater'/>" +
				"<object id='inputFacade' class='InputFacade'/>" +
				"<object id='cameraInput' class='EditorCameraInput'/>" +
				"<object id='taskManager' class='Calnorex.Commons.Tasks.TaskManager'/>" +
				"</context>");
			var settings = new GameSettingsLoadingTask();
			settings.SetUp();
			// The settings task is run to its end before the scene is built.
			Run(settings.Update());
			Player.Scenes.Build("Resources/Scenes/Fortress");
			EngineHost.Frame();
			var camera = (Camera3DController)CameraControllerProxy.Instance.GetController();
			// Kept so the test can check that leaving the interest point brings the camera back
			// here.
			Vector3 before = camera.MainCamera.transform.position;

			TaskStatus focus = Context.Instance.GetObject<TaskManager>("taskManager").Execute(new GoToCameraInterestPointTask("3", true, false));
			// Two seconds of engine time must be enough for the move to finish, since completion
			// is asserted right after.
			EngineHost.Run(2f);
			Assert.True(focus.Completed);
			Assert.True(camera.ShowingInterestPoint);
			Assert.Equal(camera.GetInterestPoint("3", true).WorldPosition, camera.MainCamera.transform.position);

			camera.LeaveInterestPoint();
			EngineHost.Run(2f);
			Assert.False(camera.AnimatingInterestPoint);
			Assert.Equal(before, camera.MainCamera.transform.position);

			// A buy strategy's zoom and focus turns the orbit to the building and frees the camera.
			TaskStatus zoom = Context.Instance.GetObject<TaskManager>("taskManager").Execute(new ZoomAndFocus(new Vector3(10f, 0f, 0f), 29f));
			EngineHost.Run(2f);
			Assert.True(zoom.Completed);
			Assert.Equal(29f, camera.MainCamera.fieldOfView);
			// Compared to three decimal places, so float rounding in the orbit doesn't fail the
			// check.
			Assert.Equal(0.25f, camera.CurrentFocusPoint.x, 3);
			Assert.False(camera.IsKinematic);
		}

		/// <summary>
		/// In the town a finger drawn over the screen turns the camera round, and a turn of the
		/// mouse wheel towards the player zooms it in.
		/// </summary>
		[Fact]
		public void ADragTurnsTheTownsCameraAndTheWheelZoomsIt()
		{
			// Reaches the town through the combat tests' playthrough.
			Combat.SquadCombatTests.PlayToTheTown();
			Camera camera = Camera.main;
			Vector3 before = camera.transform.position;
			// Drags leftward from x 600 to x 300 over half a second; the test checks only that the
			// camera moved, not which way.
			EngineHost.Drag(new Vector2(600f, 300f), new Vector2(300f, 300f), 0.5f);
			EngineHost.Run(2f);
			Assert.NotEqual(before, camera.transform.position);

			ICameraController controller = camera.GetComponentInParent<ICameraController>();
			float zoom = controller.GetCurrentLinearZoom();
			// A wheel value of -1 must raise the linear zoom.
			EngineHost.TurnWheel(-1f);
			EngineHost.Run(1f);
			Assert.True(controller.GetCurrentLinearZoom() > zoom);
		}

		[Fact]
		public void TheBuildingsTestSceneShowsTheChosenBuildingAtTheLevelOfTheButtonTapped()
		{
			EngineHost.SceneBuilder = Player.Scenes.Build;
			Player.Scenes.Build("BuildingsTest");
			EngineHost.Frame();
			EngineHost.TapGuiButton("Granary");
			EngineHost.Frame();
			EngineHost.TapGuiButton("Level3");
			// A frame follows each tap, before the next button is tapped and before the check.
			EngineHost.Frame();

			Transform root = ItemsRootController.Instance.transform;
			Assert.Equal(1, root.childCount);
			// "(Clone)" is the suffix Unity gives instantiated objects. A single child named for
			// both Granary and level 3 shows that both taps took effect.
			Assert.Equal("Granary_Lvl3(Clone)", root.GetChild(0).name);
			Assert.NotNull(root.GetChild(0).GetComponent<ActorViewController>());
		}

		[Fact]
		public void AViewsAnchorsAreItsPrefabsPartsAndThoseItsDefinitionsMakeUntilTheViewIsReset()
		{
			ActorViewController view = Factory().GetActorView(Building, null);
			// One definition has an empty parent name and an explicit position; the other names
			// the MeshContainer part and has no position.
			view.SetAnchorsDef(new List<ViewAnchorDefinition> {
				new ViewAnchorDefinition("", "topCenter", new Vector3(1.5f, 3f, 1.5f)),
				new ViewAnchorDefinition("MeshContainer", "chest", null),
			});

			Assert.Equal(new Vector3(1.5f, 3f, 1.5f), view.GetAnchor("topCenter").localPosition);
			Assert.Equal("MeshContainer", view.GetAnchor("chest").parent.name);
			// A part the view lacks is not made by asking whether it is there.
			Assert.False(view.HasAnchor("fences"));
			Assert.Null(view.TryGetAnchor("fences"));
			// Asked for, the prefab's part of that name stands in for the anchor.
			Assert.Equal(view.transform, view.GetAnchor("fences").parent);
			// The earlier GetAnchor call has made the anchor, so it now exists.
			Assert.True(view.HasAnchor("fences"));

			// The reset drops "topCenter", which was made from a definition.
			view.ResetPrefabAnchors();
			Assert.False(view.HasAnchor("topCenter"));
			view.SetAnchorVisible("fences", false);
			Assert.False(view.GetAnchor("fences").gameObject.activeSelf);
		}

		[Fact]
		public void AnAnimationWaitedForEndsOnItsEndEventAndTheEventsOfTheAnimationBeforeAreForgotten()
		{
			ActorViewController view = Factory().GetActorView(Building, null);
			// An "end" event sent before the task starts must not count as the end of the new
			// clip.
			ClipEvent(view, "end");
			IEnumerator animation = new PlayAnimationSubTask(new Dictionary<string, ITaskParameter> {
				{ "view", new TaskParameter("view", view) },
				{ "animationName", new TaskParameter("animationName", "Upgraded") },
			}).Update();

			// The first step starts the clip and the second waits. "start" does not end the wait,
			// but "end" does.
			Assert.True(animation.MoveNext());
			Assert.True(view.IsPlaying("Upgraded"));
			Assert.True(animation.MoveNext());
			ClipEvent(view, "start");
			Assert.True(animation.MoveNext());
			ClipEvent(view, "end");
			Assert.False(animation.MoveNext());
			// The end event has been consumed, so it no longer reports as received.
			Assert.False(view.GetAnimationEvent("end"));
		}

		[Fact]
		public void AOneShotTriggerRunsOnceWhileAnotherRunsOnEachEventTillItsTimeIsUp()
		{
			ActorViewController view = Factory().GetActorView(Building, null);
			int once = 0, each = 0, late = 0;
			view.AddAnimationEventTrigger(new ActionAnimationEventTrigger("hit", true, () => once++));
			view.AddAnimationEventTrigger(new ActionAnimationEventTrigger("hit", false, () => each++));
			// Trace for the "hit" triggers: two hits arrive before the second of time passes and
			// one arrives after. The one-shot runs once (1), the repeating trigger runs on all
			// three (3), and the 0.5 s trigger runs only on the first two (2). "miss" matches none
			// of them.
			view.AddAnimationEventTrigger(new ActionAnimationEventTrigger("hit", false, () => late++, 0.5f));

			ClipEvent(view, "hit");
			view.ForceAnimationEvent("hit");
			EngineHost.Run(1f);
			ClipEvent(view, "hit");
			ClipEvent(view, "miss");

			Assert.Equal(1, once);
			Assert.Equal(3, each);
			Assert.Equal(2, late);
		}

		[Fact]
		public void TheReadyIconFloatsOverItsAnchorHandsItsTapToTheItemAndGoesWhenCancelled()
		{
			ActorViewController view = Factory().GetActorView(Building, null);
			TapRecorder strategy = new GameObject("RiceField").AddComponent<TapRecorder>();
			var readyIcon = new GameLevitateReadyIconTask(view.GetAnchor("topCenter"), strategy);
			TaskStatus status = Context.Instance.GetObject<TaskManager>("taskManager").Execute(readyIcon);
			EngineHost.Run(0.5f);

			GameObject icon = readyIcon.Icon;
			Assert.Equal(view.GetAnchor("topCenter"), icon.transform.parent);
			// This checks only that after half a second the icon is away from Vector3.up.
			Assert.NotEqual(Vector3.up, icon.transform.localPosition);
			// The icon's interactive component passes the tap on to the strategy it was given.
			icon.GetComponent<LevitatingIconInteractive>().Tap(icon.transform.position);
			Assert.Equal(1, strategy.Taps);

			status.Cancel();
			EngineHost.Frame();
			// Unity's overloaded == treats a destroyed object as null, which a reference null
			// check would not do.
			Assert.True(icon == null);
		}

		[Fact]
		public void ATownsfolkWalksToItsTargetFacingItWithItsWalkPlaying()
		{
			ItemViewFactory factory = Factory();
			var walker = new GameObject("Townsfolk").AddComponent<AvatarController>();
			// The view is given an empty list of anchor definitions.
			walker.SetView(factory.GetActorView(Building, null), new List<ViewAnchorDefinition>());
			var target = new Vector3(3f, 0f, 0f);

			TaskStatus walk = Context.Instance.GetObject<TaskManager>("taskManager").Execute(new MoveToPosition(walker, target, 2f, "Walk"));
			EngineHost.Frame();
			Assert.True(walker.viewController.IsPlaying("Walk"));
			EngineHost.Run(2f);

			Assert.True(walk.Completed);
			Assert.Equal(target, walker.GetPosition());
			// A new GameObject starts at the origin, so facing the target means facing +x, within
			// one degree.
			Assert.True(Vector3.Angle(walker.transform.forward, Vector3.right) < 1f);
		}

		[Fact]
		public void AnUnhighlightMadeForAnObjectEndsAndLeavesTheRenderersItHasNoSavedMaterialFor()
		{
			// Called only for its context, which supplies the task manager.
			Factory();
			var building = new GameObject("Building");
			// Reading .material gives the renderer its own instance. Assert.Same then shows the
			// task left that same instance in place.
			Material material = building.AddComponent<MeshRenderer>().material;

			TaskStatus unhighlight = Context.Instance.GetObject<TaskManager>("taskManager").Execute(new Unhighlight(building));
			EngineHost.Run(0.5f);

			Assert.True(unhighlight.Succeeded);
			Assert.Same(material, building.GetComponent<MeshRenderer>().material);
		}
	}
}
