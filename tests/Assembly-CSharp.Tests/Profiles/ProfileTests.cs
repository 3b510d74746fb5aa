/*
 * Checks the profile system. ProfileParser reads profile files in order, and the data it collects
 * fills ProfileSettings. SwitchService reports switches from the profile or from a DAO.
 * LocalProperties are read from the shipped file and can be replaced. Each parse is run to the end
 * by draining its step enumerator. MemorySwitchDao keeps stored switch values in a dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Calnorex.Commons.Daos.Switches;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Profiles.Parsers;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Profiles
{
	public class ProfileTests : EngineTest
	{
		/// <summary>
		/// Runs a step enumerator to completion in one go, without waiting for frames.
		/// </summary>
		private static void Run(IEnumerator steps)
		{
			while (steps.MoveNext())
			{
			}
		}

		private static ProfileData Parse(params string[] files)
		{
			var parser = new ProfileParser(files);
			Run(parser.Parse());
			return parser.Data;
		}

		[Fact]
		public void TheSandboxProfileFillsTheSettingsAndTurnsTheServerOff()
		{
			// The common file is read first and the sandbox file second, so sandbox values replace
			// common ones.
			Parse("Data/env/project-common", "Data/env/project-sandbox").Fill(typeof(ProfileSettings));

			Assert.Equal("1.0.0", ProfileSettings.FullVersion);
			Assert.Equal(new[] { "main" }, ProfileSettings.BundleNames);
			Assert.Equal(0.3f, ProfileSettings.TapSensitivity);
			Assert.Equal(0.5f, ProfileSettings.doubleRewardWinProbability);
			Assert.False(string.IsNullOrEmpty(ProfileSettings.BackendBaseUrl));

			// Without a DAO, a switch listed in the profile's switches is reported as LOCAL and
			// enabled, and one not listed is reported as NOTFOUND and disabled.
			var switches = new SwitchService();
			Assert.True(switches.IsEnabled("test.skipServer"));
			Assert.Equal(SwitchDefined.LOCAL, switches.GetState("test.skipServer").Defined);
			Assert.False(switches.IsEnabled("game.skipTutorials"));
			Assert.Equal(SwitchDefined.NOTFOUND, switches.GetState("game.skipTutorials").Defined);
		}

		[Fact]
		public void ALaterFileWinsAndAMissingFileFailsTheParse()
		{
			string folder = Path.Combine(Path.GetTempPath(), "profile-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "env"));
			File.WriteAllText(Path.Combine(folder, "env", "a.txt"), "# common\nQuality = Low\nMinimumMemmorySize = 512\n");
			File.WriteAllText(Path.Combine(folder, "env", "b.txt"), "Quality = High\nUnknownKey = 1\n");
			// Profile files are now resolved from the temporary folder, which is why the paths
			// "env/a" and "env/b" work.
			EngineHost.ResourcesPath = folder;
			try
			{
				Parse("env/a", "env/b").Fill(typeof(ProfileSettings));

				// b's Quality replaces a's. MinimumMemmorySize, which only a sets, keeps a's
				// value. UnknownKey matches no setting, and Fill does not fail on it.
				Assert.Equal("High", ProfileSettings.Quality);
				Assert.Equal(512, ProfileSettings.MinimumMemmorySize);
				// Any file in the list that cannot be found makes the whole parse fail.
				Assert.Throws<FileNotFoundException>(() => Parse("env/a", "env/missing"));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void AValueOfTheWrongTypeIsReported()
		{
			var data = new ProfileData { { "MinimumMemmorySize", "lots" } };

			// A value that cannot be converted to the setting's type fails with a message that
			// names the key.
			var error = Assert.Throws<FormatException>(() => data.Fill(typeof(ProfileSettings)));
			Assert.Contains("MinimumMemmorySize", error.Message);
		}

		[Fact]
		public void ASwitchStoredInTheDatabaseWinsOverTheProfile()
		{
			string[] shipped = ProfileSettings.Switches;
			ProfileSettings.Switches = new[] { "test.skipServer" };
			var switches = new SwitchService { SwitchDao = new MemorySwitchDao() };

			// Setting a value stores it in the DAO, where it wins over the profile. UnSet removes
			// it, and the switch falls back to the profile value.
			switches.Set("test.skipServer", false);
			switches.Set("game.forge", true);

			Assert.False(switches.IsEnabled("test.skipServer"));
			Assert.Equal(SwitchDefined.DAO, switches.GetState("test.skipServer").Defined);
			Assert.True(switches.IsEnabled("game.forge"));

			switches.UnSet("test.skipServer");
			Assert.True(switches.IsEnabled("test.skipServer"));
			ProfileSettings.Switches = shipped;
		}

		[Fact]
		public void LocalPropertiesAreReadFromTheShippedFileAndCanBeReplaced()
		{
			LocalProperties.LoadFromResources("Data/local.properties", ".txt");

			Assert.Equal("Sandbox", LocalProperties.GetStringProperty("game.profile"));
			Assert.Equal(1, LocalProperties.GetIntProperty("game.version.bundle"));
			// A missing key gives null.
			Assert.Null(LocalProperties.GetFloatProperty("game.defaultSpeed"));

			LocalProperties.Set("game.defaultSpeed", "1.5");
			LocalProperties.Set("game.version.bundle", "two");

			Assert.Equal(1.5f, LocalProperties.GetFloatProperty("game.defaultSpeed"));
			// A value that is not a number also gives null rather than throwing.
			Assert.Null(LocalProperties.GetIntProperty("game.version.bundle"));
			// Parsing text directly is stricter: a line without a separator throws.
			Assert.Throws<FormatException>(() => LocalProperties.Parse("key = value\nno separator here"));
		}

		/// <summary>
		/// Switch values kept in memory. Get returns null for a name never inserted. Insert uses
		/// Dictionary.Add, so inserting the same name twice throws ArgumentException.
		/// </summary>
		private class MemorySwitchDao : ISwitchDao
		{
			private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

			public bool? Get(string name)
			{
				bool value;
				return values.TryGetValue(name, out value) ? value : (bool?)null;
			}

			public void Insert(string name, bool value)
			{
				values.Add(name, value);
			}

			public void Delete(string name)
			{
				values.Remove(name);
			}

			public void DeleteAll()
			{
				values.Clear();
			}
		}
	}
}
