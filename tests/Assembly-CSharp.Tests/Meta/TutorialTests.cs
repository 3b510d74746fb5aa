using System;
using System.IO;
using Calnorex.Commons.Events;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Tutorials;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Events.Misc;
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
      </list>
    </property>
  </object>
  <object id='taskManager' class='Calnorex.Commons.Tasks.TaskManager'/>
  <object id='taskConfiguredManager' class='Calnorex.Commons.Tasks.TaskConfiguredManager'/>
  <object id='tutorialService' class='Calnorex.Commons.Services.Tutorials.TutorialService' init-method='Init'/>
  <object id='tutorialFacade' class='Calnorex.Commons.Facades.Tutorials.TutorialFacade'/>
</context>";

		/// <summary>
		/// The tutorials' scripts as the shipped ones end (the guide's steps wait on the build of
		/// CreatePrefabSubTask): a while, then the tutorial's counter goes up.
		/// </summary>
		private const string Script =
			"typedef Calnorex.Commons.Tasks.Misc.WaitSubTask Wait;\n" +
			"typedef Calnorex.Game.Tasks.Counters.IncrementCounterSubTask IncrementCounter;\n" +
			"task TutorialMessages {\n" +
			"	params { System.Object eventArgs; System.Int32 counter; }\n" +
			"	group consecutive {\n" +
			"		Wait(duration: 0.2);\n" +
			"		IncrementCounter(counter: counter);\n" +
			"	}\n" +
			"}\n" +
			"task InitialTutorial override TutorialMessages { params { System.Int32 counter = 20; } }\n" +
			"task HeroAwakening override TutorialMessages { params { System.Int32 counter = 23; } }\n";

		private readonly string scripts = "MetaTests-" + Guid.NewGuid().ToString("N");

		private readonly TutorialFacade tutorials;
		private readonly BasicEventManager events;

		public TutorialTests()
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", scripts);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "tasks.txt"), Script);
			LoadSettings(new CounterSettingsParser("Data/counter-config"), new TutorialSettingsParser("Data/tutorial-config"),
				new TaskSettingsParser(scripts + "/tasks"));
			Context context = Load(Definitions);
			tutorials = context.GetObject<TutorialFacade>("tutorialFacade");
			events = context.GetObject<BasicEventManager>("basicEventManager");
			context.GetObject<TutorialService>("tutorialService").tutorialAvailable += (sender, args) => tutorials.ExecuteCurrentTutorial(args.OriginalArgs);
		}

		public new void Dispose()
		{
			Directory.Delete(Path.Combine(AppContext.BaseDirectory, "Resources", scripts), true);
			base.Dispose();
		}

		/// <summary>
		/// The welcome of a new game starts the first tutorial, which no other event interrupts;
		/// once it is done, the next welcome starts the hero's tutorial instead.
		/// </summary>
		[Fact]
		public void TheWelcomeOfANewGameRunsTheFirstTutorialOnce()
		{
			events.Dispatch(this, new WelcomeEventArgs());
			EngineHost.Frame();

			Assert.True(tutorials.IsExecutingTutorial);
			Assert.Equal("InitialTutorial", tutorials.GetCurrentTutorialName());
			Assert.False(tutorials.InitialTutorialCompleted());
			events.Dispatch(this, new WelcomeEventArgs());
			Assert.Equal("InitialTutorial", tutorials.GetCurrentTutorialName());
			EngineHost.Run(0.5f);

			Assert.True(tutorials.InitialTutorialCompleted());
			Assert.False(tutorials.IsExecutingTutorial);
			events.Dispatch(this, new WelcomeEventArgs());
			Assert.Equal("HeroAwakening", tutorials.GetCurrentTutorialName());
		}
	}
}
