/*
 * Runs the shipped tutorials against the shipped counter, tutorial and task settings. The task
 * parser needs its entry script as a resource file. The constructor therefore writes that script
 * under a Resources folder unique to this instance, and Dispose deletes the folder. Once the
 * context is loaded, a handler on the tutorial service's tutorialAvailable event runs the current
 * tutorial through the facade. Events dispatched by the test therefore start tutorials, and
 * EngineHost.Frame and EngineHost.Run advance the engine so the guide popup appears and closes.
 */
using System;
using System.IO;
using System.Linq;
using Calnorex.Commons.Events;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Tutorials;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Events;
using Calnorex.Game.Events.Misc;
using Calnorex.Game.Models.Counters;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The shipped tutorials, their scripts and counters, run as the tutorials manager runs them
	/// when the tutorial service finds one.
	/// </summary>
	public class TutorialTests : MetaTest, IDisposable
	{
		/// <summary>
		/// The i18n and tutorial service objects name Init as their init method, to be called while
		/// the context is loaded. The lock service gets counter, event and function condition
		/// checkers, which decide when a tutorial becomes available. The function evaluator can
		/// read the number of conquered territories.
		/// </summary>
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='coroutineRunner' class='CoroutineRunner'/>
  <object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>
  <object id='applicationManager' class='ApplicationManager'/>
  <object id='messageBuffer' class='Calnorex.Commons.Backend.Messages.Buffers.MessageBuffer'/>
  <object id='messageQueue' class='Calnorex.Commons.Backend.Messages.MessageQueue'/>
  <object id='messageBroker' class='AssemblyCSharp.Tests.Backend.OfflineServerTest+Broker'/>
  <object id='commandService' class='Calnorex.Commons.Services.Commands.CommandService'/>
  <object id='counterDao' class='Calnorex.Game.Daos.Counters.GameCacheCounterDao'/>
  <object id='counterService' class='Calnorex.Game.Services.Counters.GameCounterService'/>
  <object id='counterFacade' class='Calnorex.Commons.Facades.Counters.CounterFacade'/>
  <object class='Calnorex.Commons.Backend.Commands.Impl.CounterCommand' singleton='false'/>
  <object id='earlyUnlockDao' class='Calnorex.Commons.Daos.Locks.CacheEarlyUnlockDao'/>
  <object id='lockService' class='Calnorex.Commons.Services.Locks.LockService'>
    <property name='Checkers'>
      <list>
        <object class='Calnorex.Commons.Services.Locks.Checkers.CounterUnlockConditionChecker'/>
        <object class='Calnorex.Game.Services.Locks.Checkers.BasicEventUnlockConditionChecker'/>
        <object class='Calnorex.Commons.Services.Locks.Checkers.FunctionUnlockConditionChecker'/>
      </list>
    </property>
  </object>
  <object id='functionEvaluator' class='Calnorex.Commons.Functions.Evaluators.FunctionEvaluator'>
    <property name='Evaluators'>
      <list>
        <object class='Calnorex.Game.Functions.Evaluators.ConqueredTerritoriesVariableEvaluator'/>
      </list>
    </property>
  </object>
  <object id='taskManager' class='Calnorex.Commons.Tasks.TaskManager'/>
  <object id='taskConfiguredManager' class='Calnorex.Commons.Tasks.TaskConfiguredManager'/>
  <object id='i18n' class='Calnorex.Game.Locale.GameI18n' init-method='Init'/>
  <object id='tutorialService' class='Calnorex.Commons.Services.Tutorials.TutorialService' init-method='Init'/>
  <object id='tutorialFacade' class='Calnorex.Commons.Facades.Tutorials.TutorialFacade'/>
</context>";

		/// <summary>
		/// The shipped tutorial scripts, with the steps they share.
		/// </summary>
		private const string Script = "include \"Data/Tasks/steps\"\ninclude \"Data/Tasks/tutorials\"\n";

		/// <summary>
		/// A new folder name for each test instance, so instances never read or delete each other's
		/// scripts.
		/// </summary>
		private readonly string scripts = "MetaTests-" + Guid.NewGuid().ToString("N");

		private readonly Context context;
		private readonly TutorialFacade tutorials;
		private readonly BasicEventManager events;

		public TutorialTests()
		{
			// The script file goes into a Resources folder under the test's base directory. The
			// task parser gets its path relative to that folder and without the .txt extension,
			// the same form as the other parsers' paths.
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", scripts);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "tasks.txt"), Script);
			LoadSettings(new CounterSettingsParser("Data/counter-config"), new TutorialSettingsParser("Data/tutorial-config"),
				new TaskSettingsParser(scripts + "/tasks"));
			context = Load(Definitions);
			tutorials = context.GetObject<TutorialFacade>("tutorialFacade");
			events = context.GetObject<BasicEventManager>("basicEventManager");
			// Must follow Load, since the tutorial service exists only once the context is built.
			// Each available tutorial is run with the event arguments that made it available.
			context.GetObject<TutorialService>("tutorialService").tutorialAvailable += (sender, args) => tutorials.ExecuteCurrentTutorial(args.OriginalArgs);
		}

		/// <summary>
		/// This hides the base Dispose rather than overriding it. The class lists IDisposable
		/// itself, so a call through that interface reaches this method, which deletes the script
		/// folder recursively before the base cleanup runs.
		/// </summary>
		public new void Dispose()
		{
			Directory.Delete(Path.Combine(AppContext.BaseDirectory, "Resources", scripts), true);
			base.Dispose();
		}

		/// <summary>
		/// The welcome of a new game starts the first tutorial, which no other event interrupts:
		/// the guide says its messages, a tap each, and the tutorial is done; the next welcome
		/// starts the hero's tutorial instead. The features' tutorials wait for their territories.
		/// </summary>
		[Fact]
		public void TheWelcomeOfANewGameRunsTheFirstTutorialOnce()
		{
			events.Dispatch(this, new WelcomeEventArgs());
			// One frame lets the started tutorial show its guide popup, which the next lines look
			// up.
			EngineHost.Frame();

			Assert.Equal("InitialTutorial", tutorials.GetCurrentTutorialName());
			TutorialCharacterPopUp guide = UnityEngine.Object.FindObjectOfType<TutorialCharacterPopUp>();
			UILabel text = guide.gameObject.GetComponentByName<UILabel>("text");
			Assert.Equal("Welcome, my lord! This town is yours to rebuild.", text.text);
			// A second welcome while the first tutorial is running is ignored. The current
			// tutorial and the shown text stay the same.
			events.Dispatch(this, new WelcomeEventArgs());
			// Each tap moves to the next message. After two taps the guide shows the text checked
			// below, and the tutorial is still not complete.
			guide.OnClick();
			guide.OnClick();
			Assert.Equal("Build and upgrade to make the town grow.", text.text);
			Assert.Equal("InitialTutorial", tutorials.GetCurrentTutorialName());
			Assert.False(tutorials.InitialTutorialCompleted());
			guide.OnClick();
			// Half a second of engine time lets the guide finish closing before the checks that it
			// is hidden and the tutorial is done.
			EngineHost.Run(0.5f);

			Assert.False(guide.gameObject.activeSelf);
			Assert.True(tutorials.InitialTutorialCompleted());
			Assert.False(tutorials.IsExecutingTutorial);
			// The town's items made again (the player back in the town) wake the hero, in the same run.
			events.Dispatch(this, new InitialItemsReadyEventArgs());
			Assert.Equal("HeroAwakening", tutorials.GetCurrentTutorialName());

			TutorialService service = context.GetObject<TutorialService>("tutorialService");
			// With no owned territories counted yet, the arena tutorial is not among those this
			// event makes available.
			Assert.DoesNotContain(service.GetAvailableTutorials(new InitialItemsReadyEventArgs()), tutorial => tutorial.Name == "ArenaReady");
			// The map's two territories open the town's features, the player back in the town.
			context.GetObject<CounterFacade>("counterFacade").SetCounter(CounterCodes.OwnedTerritories, 2);
			Assert.Equal(new[] { "ArenaReady", "ShowSummonBallTown", "ShowDungeonsTown", "ShowForgeTown" },
				service.GetAvailableTutorials(new InitialItemsReadyEventArgs()).Where(tutorial => tutorial.Name.StartsWith("Show") || tutorial.Name == "ArenaReady").Select(tutorial => tutorial.Name));
		}
	}
}
