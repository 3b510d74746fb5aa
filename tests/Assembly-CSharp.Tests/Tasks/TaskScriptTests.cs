/*
 * Writes task scripts into a new temporary resources folder and parses them with the task settings
 * parser into a fresh settings model. It then joins a TaskManager and a TaskConfiguredManager in
 * the context and runs the tasks by name, checking step order, parameter passing, conditions and
 * cancellation over EngineHost time. Every script includes a shared steps file that declares the
 * Concat and Wait aliases. The constructor points EngineHost at the temporary folder and clears
 * the context, and Dispose restores the shipped resources and deletes the folder, so tests share
 * no files or objects.
 */
using System;
using System.IO;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Tasks;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parse;
using Calnorex.Game.Injection.Parsers;
using Calnorex.Game.Settings.Parsers;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Tasks
{
	/// <summary>
	/// Task scripts read by the game's task settings parser and run by name through the managers
	/// the context joins, over the engine stand-in's frames.
	/// </summary>
	public class TaskScriptTests : IDisposable
	{
		/// <summary>
		/// These are the aliases for the two sub task classes the scripts call. Load writes them as
		/// Tests/steps, and every script includes that file.
		/// </summary>
		private const string Aliases =
			"typedef Calnorex.Commons.Tasks.Misc.ConcatStringsSubTask Concat;\n" +
			"typedef Calnorex.Commons.Tasks.Misc.WaitSubTask Wait;\n";

		private static readonly string ShippedResources = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>
		/// Each test instance gets a new folder name from a Guid, so runs don't share script files.
		/// </summary>
		private readonly string resources = Path.Combine(Path.GetTempPath(), "task-scripts-" + Guid.NewGuid().ToString("N"));

		public TaskScriptTests()
		{
			Directory.CreateDirectory(Path.Combine(resources, "Tests"));
			EngineHost.ResourcesPath = resources;
			EngineHost.Reset();
			Context.Instance = null;
		}

		public void Dispose()
		{
			Context.Instance = null;
			EngineHost.ResourcesPath = ShippedResources;
			EngineHost.Reset();
			Directory.Delete(resources, true);
		}

		private static void Parse(TaskSettingsParser parser)
		{
			SettingsModel.Instance = new SettingsModel();
			// Parse hands back an enumerator, and draining it runs the whole parse at once.
			var steps = parser.Parse(new ParserContext());
			while (steps.MoveNext())
			{
			}
		}

		private TaskConfiguredManager Load(string script)
		{
			File.WriteAllText(Path.Combine(resources, "Tests", "steps.txt"), Aliases);
			// The include line comes first, so the aliases are known before the script uses Concat
			// or Wait.
			File.WriteAllText(Path.Combine(resources, "Tests", "tasks.txt"), "include \"Tests/steps\"\n" + script);
			Parse(new TaskSettingsParser("Tests/tasks"));
			var context = new GameContextParser();
			context.Parse("<context><object id='taskManager' class='Calnorex.Commons.Tasks.TaskManager'/>" +
				"<object id='taskConfiguredManager' class='Calnorex.Commons.Tasks.TaskConfiguredManager'/></context>");
			// The context is built only after the task settings are in the settings model, from
			// the definitions and listeners just parsed out of the XML.
			Context.Instance.Init(context.Definitions, context.Listeners);
			return Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
		}

		private static string Log(TaskStatus status)
		{
			// This reads the log parameter, which stays null while no Concat has written it.
			return status.Parameters.GetParameterValue<string>("log");
		}

		[Fact]
		public void ASequenceRunsItsStepsInOrderAndAConcurrentGroupWaitsForAll()
		{
			var manager = Load(
				"task Steps {\n" +
				"	params { System.String log; }\n" +
				"	group consecutive {\n" +
				"		Concat(prefix: log, suffix: \"a\", result: log);\n" +
				"		group concurrent {\n" +
				"			Wait(duration: 0.1);\n" +
				"			Wait(duration: 0.5);\n" +
				"		}\n" +
				"		Concat(prefix: log, suffix: \"b\", result: log);\n" +
				"	}\n" +
				"}\n");

			TaskStatus status = manager.Execute("Steps", null);

			// The first Concat runs inside Execute, before any frame, so log is already "a".
			Assert.Equal("a", Log(status));
			// After 0.3 s the 0.5 s wait still holds the concurrent group open. After 0.7 s in all
			// both waits are over and the second Concat has appended "b".
			EngineHost.Run(0.3f);
			Assert.Equal("a", Log(status));
			Assert.True(status.Running);
			EngineHost.Run(0.4f);
			Assert.Equal("ab", Log(status));
			Assert.True(status.Succeeded);
		}

		[Fact]
		public void ValuesReachTheTaskByNameOrElseInOrderAndTheStepsShareThem()
		{
			var manager = Load(
				"task Greet {\n" +
				"	params { System.String name; System.String greeting; }\n" +
				"	group consecutive {\n" +
				"		Concat(prefix: \"Hello \", suffix: name, result: greeting);\n" +
				"	}\n" +
				"}\n" +
				"task Welcome override Greet {\n" +
				"}\n");

			// Members of an anonymous object match parameters by name whatever their case
			// (Greeting, NAME), while a Tuple's items fill the parameters in declared order.
			// Welcome, which overrides Greet, runs Greet's params and steps.
			TaskStatus byName = manager.Execute("Greet", new { Greeting = "unset", NAME = "Ana" });
			TaskStatus inOrder = manager.Execute("Welcome", Tuple.Create("Bo"));

			Assert.Equal("Hello Ana", byName.Parameters.GetParameterValue<string>("greeting"));
			Assert.Equal("Hello Bo", inOrder.Parameters.GetParameterValue<string>("greeting"));
		}

		[Fact]
		public void AGroupWithAConditionRunsOnlyWhileItsParameterHolds()
		{
			var manager = Load(
				"task Maybe {\n" +
				"	params { bool quiet; System.String log; }\n" +
				"	group consecutive {\n" +
				"		group consecutive if not quiet {\n" +
				"			Concat(prefix: log, suffix: \"loud\", result: log);\n" +
				"		}\n" +
				"	}\n" +
				"}\n");

			// With quiet false the inner group runs and writes "loud". With quiet true it is
			// skipped, so log stays unset.
			Assert.Equal("loud", Log(manager.Execute("Maybe", new { quiet = false })));
			Assert.Null(Log(manager.Execute("Maybe", new { quiet = true })));
		}

		[Fact]
		public void ACancelledTaskRunsNoFurtherStep()
		{
			var manager = Load(
				"task Slow {\n" +
				"	params { System.String log; }\n" +
				"	group consecutive {\n" +
				"		Wait(duration: 1.0);\n" +
				"		Concat(prefix: log, suffix: \"done\", result: log);\n" +
				"	}\n" +
				"}\n");

			TaskStatus status = manager.Execute("Slow", null);
			EngineHost.Run(0.2f);
			// The task is cancelled 0.2 s into its 1 s wait. Running 1.5 s more shows that the
			// Concat after the wait never runs.
			status.Cancel();
			EngineHost.Run(1.5f);

			Assert.True(status.Cancelled);
			Assert.Null(Log(status));
		}

		[Fact]
		public void TheShippedScriptsLoadThroughTheGamesParser()
		{
			// This test uses the shipped resources instead of the temporary folder, and Dispose
			// sets that path back anyway.
			EngineHost.ResourcesPath = ShippedResources;

			Parse(new GameTaskSettingsParser());

			Assert.NotNull(SettingsModel.Instance.GetSettings<TaskSettings>());
		}

		[Fact]
		public void AScriptNamingAnUnknownStepIsAParseError()
		{
			// The unknown class is on the third line of the script, so the message names the file
			// "broken" and starts the position with row 3.
			var reader = new TaskReader("task Broken {\n\tgroup consecutive {\n\t\tNowhere.Step();\n\t}\n}\n", "broken");

			var error = Assert.Throws<TaskParseException>(() => reader.Parse());

			Assert.Contains("'broken' at (3,", error.Message);
			Assert.Contains("class not found: Nowhere.Step", error.Message);
		}
	}
}
