/*
 * Loads the sound settings into a fresh settings model, then checks how a SoundManager plays
 * sounds and musics under the mute flags kept in UserPrefs. The constructor runs the parser to its
 * end with a parser context set only for that run, so each test starts from the parsed sound
 * config. The tests then move time with EngineHost.Run and read each sound's volume from its
 * AudioSource.
 */
using System.Collections;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Profiles
{
	public class SoundTests : EngineTest
	{
		public SoundTests()
		{
			SettingsModel.Instance = new SettingsModel();
			ParserContextHolder.Context = new ParserContext();
			// Execute hands back a coroutine, and pulling it to the end here runs the whole parse
			// without any engine frame.
			IEnumerator steps = new SoundSettingsParser("Data/sound-config").Execute();
			while (steps.MoveNext())
			{
			}
			ParserContextHolder.Context = null;
		}

		private static float Volume(Sound sound)
		{
			return sound.GetComponent<AudioSource>().volume;
		}

		[Fact]
		public void SoundsStartMutedAsThePreferencesKeepThemAndComplete()
		{
			UserPrefs.SoundMuted = true;
			var sounds = new SoundManager();

			Sound click = sounds.PlaySound(201);
			bool completed = false;
			click.OnComplete += sound => completed = true;

			Assert.True(sounds.SoundsMuted);
			Assert.Equal(0f, Volume(click));
			sounds.UnmuteSounds();
			Assert.Equal(1f, Volume(click));
			// Two seconds of run let the click reach its end and raise OnComplete.
			EngineHost.Run(2f);
			Assert.True(completed);
			Assert.True(click.IsCompleted());
			Assert.Null(sounds.PlaySound("NoSuchSound"));
		}

		[Fact]
		public void OneMusicPlaysAtATimeAndFollowsTheMusicMute()
		{
			var sounds = new SoundManager();
			Sound first = sounds.PlayMusic(101);
			Sound second = sounds.PlayMusic(102);
			Sound click = sounds.PlaySound(201);

			sounds.MuteMusics();

			Assert.True(first.IsCompleted());
			Assert.True(second.IsPlaying());
			Assert.Same(second, sounds.PlayMusic(102));
			Assert.Equal(0f, Volume(second));
			Assert.Equal(1f, Volume(click));
			Assert.False(UserPrefs.MusicMuted);
		}
	}
}
