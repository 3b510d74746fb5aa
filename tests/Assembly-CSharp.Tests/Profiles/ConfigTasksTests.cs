/*
 * Runs the profile and config-log loading tasks on the shipped files and checks their results. The
 * loader starts the config-log task only after the profile task it depends on. The test advances
 * engine frames until the loader's completion callback fires, then checks the profile, its
 * switches, and the root log level and appenders.
 */
using Calnorex.Commons.Logging.Appenders;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Settings;
using Calnorex.Game.Loading;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Profiles
{
	public class ConfigTasksTests : EngineTest
	{
		[Fact]
		public void TheFirstScenesConfigTasksCompleteOnTheShippedFiles()
		{
			LocalProperties.LoadFromResources("Data/local.properties", ".txt");
			bool completed = false;
			// The loader calls this callback once every task has finished.
			var loader = new GameLoadingTaskContainer(() => completed = true);
			loader.AddTask("profile", new GameProfileLoadingTask());
			loader.AddTask("configLog", new GameConfigLogLoadingTask()).AddDependencies("profile");

			loader.Start();
			// At most 100 frames. The loop stops as soon as the loader reports completion, and if
			// it never does, the assertion below fails.
			for (int frame = 0; frame < 100 && !completed; frame++)
			{
				EngineHost.Frame();
			}

			Assert.True(completed);
			Assert.Same(Profile.Sandbox, ProfileSettings.CurrentProfile);
			Assert.Equal(new[] { "test.skipServer", "game.showPromos", "game.multiplayerEnabled", "gaming.service", "gaming.adapters.playgames", "gaming.loginButton", "gaming.logoutButton" }, ProfileSettings.Switches);
			var logs = (Hierarchy)LogManager.GetRepository();
			Assert.Equal(Level.Info, logs.Root.Level);
			Assert.Contains(logs.GetAppenders(), appender => appender is NativeAppender);
		}
	}
}
