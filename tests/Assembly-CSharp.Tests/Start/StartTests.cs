/*
 * Checks the game's start: a scene started alone ends in the main loading scene, the menu's Play
 * leads into the town world, a loading container reports its end to the tracking adapters, and the
 * incident service saves once-only incidents a single time. Nested helpers record the tracked
 * labels, clear the offline server's mocks between tests, and give the container tasks that end at
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Daos.Incidents;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Actions.Definitions;
using Calnorex.Commons.Models.Incidents;
using Calnorex.Commons.Services.Incidents;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.World;
using Calnorex.Game.Loading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Start
{
	public class StartTests : CoreTest
	{
		/// <summary>
		/// Records the label of each action it is handed, as its template reads with the event's values.
		/// </summary>
		public class RecordingAdapter : TrackingAdapter
		{
			/// <summary>
			/// The list is static, so every adapter the context builds writes into the same list,
			/// and a test must clear it before use.
			/// </summary>
			public static readonly List<string> Labels = new List<string>();

			public override IEnumerator Execute(ActionDefinition action, IDictionary<string, object> values)
			{
				// Map fills the label template from the event's values, and the entry kept is the
				// action's name, a colon and that text.
				Labels.Add(action.Name + ": " + Map(action.Label, values));
				yield break;
			}
		}

		/// <summary>
		/// The offline server's mocks go in once a process; each test starts without them.
		/// </summary>
		internal class FirstMocks : MockHttpLoadingTask
		{
			public static void Forget()
			{
				// Clearing the flag and the mock factory lets the next loading run put the mocks
				// in again, so an earlier test's mocks don't carry over.
				done = false;
				HttpFactory.MockFactory = null;
			}
		}

		private class NoTask : BaseLoadingTask
		{
			/// <summary>
			/// The base gets 1f, and Update yields nothing, so the task ends on its first step.
			/// </summary>
			public NoTask() : base(1f)
			{
			}

			public override IEnumerator Update()
			{
				yield break;
			}
		}

		[Fact]
		public void ASceneStartedOnItsOwnLeadsToTheMainLoadingSceneWhoseLayersTheUIFindsThroughThe2DCamera()
		{
			EngineHost.SceneBuilder = Player.Scenes.Build;
			new GameObject("LoadContext").AddComponent<LoadContext>();
			EngineHost.Frame();
			EngineHost.Frame();

			LayerManager layers = CameraControllerProxy.Instance.GetLayerManager();
			Assert.NotNull(layers);
			Assert.Equal("UI Root", layers.name);
			Assert.NotNull(GameObject.Find("UI Root/MainMenu/btnPlay"));
		}

		[Fact]
		public void TheMainLoadingSceneLoadsTheGameBehindTheMenuAndPlayGoesToTheTown()
		{
			// This comes first so the loading below starts without mocks left by another test in
			// the process.
			FirstMocks.Forget();
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			// Thirty seconds of run let the loading finish behind the menu before the menu is
			// checked.
			EngineHost.Run(30f);

			MainMenuController menu = GameObject.Find("UI Root/MainMenu").GetComponent<MainMenuController>();
			Assert.True(menu.IsVisible());
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);

			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			Assert.Equal(WorldSwitcherStatus.IN_WORLD, switcher.Status);
			Assert.IsType<TownWorld>(switcher.CurrentWorld);
			Assert.IsType<TownHUDController>(switcher.CurrentHud);
			Assert.False(menu.IsVisible());
		}

		[Fact]
		public void ALoadingContainerTracksItsEndThroughTheEventSettingsToTheAdapters()
		{
			RecordingAdapter.Labels.Clear();
			// The event settings are parsed before the context is loaded, because the container's
			// end is tracked through them.
			SettingsModel.Instance = new SettingsModel();
			ParserContextHolder.Context = new ParserContext();
			IEnumerator parse = new EventSettingsParser("Data/event-config").Execute();
			while (parse.MoveNext())
			{
			}
			ParserContextHolder.Context = null;
			// The tracking service gets one RecordingAdapter, named by the class's full name so
			// the nested type can be found from the XML.
			Load($@"<context>
				<object id='coroutineRunner' class='CoroutineRunner'/>
				<object id='incidentDao' class='Calnorex.Commons.Daos.Incidents.CacheIncidentDao'/>
				<object id='incidentService' class='Calnorex.Commons.Services.Incidents.IncidentService'/>
				<object id='trackingService' class='Calnorex.Commons.Services.Tracking.TrackingService'>
					<property name='Adapters'><list><object class='{typeof(RecordingAdapter).FullName}'/></list></property>
				</object>
			</context>");

			GameLoadingTaskContainer container = new GameLoadingTaskContainer(null);
			container.AddTask("first", new NoTask());
			// The second task depends on the first, so the container completes only after both
			// have run.
			container.AddTask("second", new NoTask()).AddDependencies("first");
			container.Start();
			EngineHost.Run(1f);

			Assert.True(container.Completed);
			// Exactly one label is expected: the container's loaded event, mapped through the
			// parsed event settings.
			Assert.Equal(new[] { "event: GameLoadingTaskContainer loaded" }, RecordingAdapter.Labels);
		}

		[Fact]
		public void AnIncidentSavedOnceIsNotSavedAgainAndItsInfoIsNotBuiltThen()
		{
			IncidentService service = new IncidentService { IncidentDao = new CacheIncidentDao() };
			int built = 0;
			// Each call of info increments built, so built counts how many times the service asked
			// for the info text.
			Func<string> info = () => "built " + ++built;

			service.Save("system_info", info, IncidentStrategies.Once);
			service.Save("system_info", info, IncidentStrategies.Once);
			service.Save("load", info, IncidentStrategies.Always);
			service.Save("load", info, IncidentStrategies.Always);

			// The count is 3: the first Once save builds the info, the second Once save does not,
			// and both Always saves do.
			Assert.Equal(3, built);
			Assert.NotNull(service.IncidentDao.GetLastTime("system_info"));
			// A name that was never saved has no last time.
			Assert.Null(service.IncidentDao.GetLastTime("gaming_stats"));
		}
	}
}
