using System.Collections;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Sounds;
using Calnorex.Game.Settings.Assets;
using Calnorex.Game.Settings.Character;
using Calnorex.Game.Settings.Parsers;
using AssemblyCSharp.Tests.Profiles;
using Xunit;

namespace AssemblyCSharp.Tests.Data
{
	public class SettingsLoadTests : EngineTest
	{
		/// <summary>
		/// Runs the parsers as the settings loading task does (the task itself waits on the
		/// global lock, link and time machine settings).
		/// </summary>
		private static SettingsModel Load(params ISettingsParser[] parsers)
		{
			SettingsModel.Instance = new SettingsModel();
			ParserContextHolder.Context = new ParserContext();
			try
			{
				foreach (ISettingsParser parser in parsers)
				{
					IEnumerator steps = parser.Execute();
					while (steps.MoveNext())
					{
					}
				}
				return SettingsModel.Instance;
			}
			finally
			{
				ParserContextHolder.Context = null;
			}
		}

		[Fact]
		public void TheShippedSettingsFilesLoadIntoTheModel()
		{
			SettingsModel model = Load(
				new SoundSettingsParser("Data/sound-config"),
				new AssetsSettingsParser("Data/assets-config"),
				new CharacterSettingsParser("Data/character-config"));

			// Settings the parser sets on the context and settings it yields both land in the model.
			var music = Assert.Single(model.GetSettings<SoundSettings>().GetSoundDefsById("101"));
			Assert.Equal("Sounds/Music/BuildingModeLoop", music.AssetPath);
			Assert.True(music.IsMusic);
			Assert.Equal(9, model.GetSettings<SoundSettings>().GetSoundDefsById("music").Count);
			Assert.Empty(model.GetSettings<CharacterSettings>().Definitions);
			Assert.NotNull(model.GetSettings<AssetsSettings>());
		}
	}
}
