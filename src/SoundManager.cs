using System.Collections.Generic;
using System.Reflection;
using log4net;
using UnityEngine;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Sounds.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Sounds;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.View;

/// <summary>
/// Plays the sounds and the music of the sound settings by id; an id of a group plays one of its
/// sounds at random. One music plays at a time. The mute states start as the player's
/// preferences keep them; muting here does not change the preferences.
/// </summary>
public class SoundManager
{
	private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	/// <summary>
	/// Seconds a music fades out when stopped with a fade and its definition gives no time.
	/// </summary>
	private const float DEFAULT_FADE_TIME = 1f;

	/// <summary>
	/// Every sound made so far, by definition; a sound that is not playing is played again
	/// instead of making a new one.
	/// </summary>
	private readonly Dictionary<SoundDefinition, List<Sound>> sounds = new Dictionary<SoundDefinition, List<Sound>>();

	private Sound music;
	private bool? soundsMuted;
	private bool? musicsMuted;

	public bool SoundsMuted
	{
		get { return soundsMuted ?? UserPrefs.SoundMuted; }
	}

	public bool MusicsMuted
	{
		get { return musicsMuted ?? UserPrefs.MusicMuted; }
	}

	private SoundSettings SoundSettings
	{
		get { return SettingsModel.Instance.GetSettings<SoundSettings>(); }
	}

	#region Sounds

	public Sound PlaySound(int id)
	{
		return PlaySound(id.ToString());
	}

	public Sound PlaySound(string id)
	{
		return PlaySound(id, false);
	}

	/// <summary>
	/// With unique, a sound of the same definition that is playing starts again instead of
	/// another one playing beside it.
	/// </summary>
	public Sound PlaySound(string id, bool unique)
	{
		return Play(id, unique, null, null);
	}

	/// <summary>
	/// onComplete is called once the sound completes; with a parent the sound plays there
	/// instead of at the listener.
	/// </summary>
	public Sound PlaySound(string id, SoundHandler onComplete, Transform parent)
	{
		return Play(id, false, onComplete, parent);
	}

	/// <summary>
	/// Stops every sound of that id (each sound of its group) that is playing.
	/// </summary>
	public void StopSoundFX(int id)
	{
		IList<SoundDefinition> definitions = SoundSettings.GetSoundDefsById(id.ToString());
		if (definitions == null)
		{
			return;
		}
		foreach (SoundDefinition definition in definitions)
		{
			List<Sound> made;
			if (!sounds.TryGetValue(definition, out made))
			{
				continue;
			}
			foreach (Sound sound in made)
			{
				if (sound != null && !sound.IsStopped())
				{
					sound.Stop();
				}
			}
		}
	}

	public void MuteSounds()
	{
		SetSoundsMuted(true);
	}

	public void UnmuteSounds()
	{
		SetSoundsMuted(false);
	}

	#endregion

	#region Music

	public Sound PlayMusic(int id)
	{
		return PlayMusic(id.ToString());
	}

	/// <summary>
	/// Stops the music playing and plays this one; the same music goes on as it is.
	/// </summary>
	public Sound PlayMusic(string id)
	{
		if (music != null && music.Definition.Id == id && !music.IsStopped())
		{
			return music;
		}
		StopMusic(false);
		music = Play(id, true, null, null, true);
		return music;
	}

	public void StopMusic(bool fade)
	{
		if (music == null)
		{
			return;
		}
		if (fade)
		{
			music.StopWithFadeOut(music.Definition.FadeTime ?? DEFAULT_FADE_TIME);
		}
		else
		{
			music.Stop();
		}
		music = null;
	}

	public void PauseMusic()
	{
		if (music != null)
		{
			music.Pause();
		}
	}

	public void ResumeMusic()
	{
		if (music != null && music.IsPausing())
		{
			music.Play();
		}
	}

	public void MuteMusics()
	{
		SetMusicsMuted(true);
	}

	public void UnmuteMusics()
	{
		SetMusicsMuted(false);
	}

	#endregion

	private Sound Play(string id, bool unique, SoundHandler onComplete, Transform parent, bool asMusic = false)
	{
		SoundDefinition definition = GetDefinition(id);
		if (definition == null)
		{
			log.WarnFormat("Sound {0} not defined", id);
			return null;
		}
		Sound sound = GetSound(definition, unique);
		if (sound == null)
		{
			return null;
		}
		if (parent != null)
		{
			sound.transform.parent = parent;
			sound.transform.localPosition = Vector3.zero;
		}
		if (onComplete != null)
		{
			SoundHandler once = null;
			once = s =>
			{
				s.OnComplete -= once;
				onComplete(s);
			};
			sound.OnComplete += once;
		}
		if (IsMuted(definition, asMusic))
		{
			sound.MuteSound();
		}
		else
		{
			sound.UnmuteSound();
		}
		sound.Play();
		return sound;
	}

	private SoundDefinition GetDefinition(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		IList<SoundDefinition> definitions = SoundSettings.GetSoundDefsById(id);
		if (definitions == null || definitions.Count == 0)
		{
			return null;
		}
		return definitions[RandomUtils.Default.Range(0, definitions.Count)];
	}

	/// <summary>
	/// A sound of the definition that is free to play, or a new one; with unique, the one already
	/// made is taken whatever it is doing.
	/// </summary>
	private Sound GetSound(SoundDefinition definition, bool unique)
	{
		List<Sound> made;
		if (!sounds.TryGetValue(definition, out made))
		{
			made = new List<Sound>();
			sounds.Add(definition, made);
		}
		made.RemoveAll(s => s == null);
		foreach (Sound sound in made)
		{
			if (unique || sound.IsStopped())
			{
				return sound;
			}
		}
		GameObject container = SoundUtils.CreateSoundComponentContainer("Sound " + definition.Id, null);
		Sound loaded = SoundUtils.LoadSound(container, definition);
		if (loaded == null)
		{
			Object.Destroy(container);
			return null;
		}
		made.Add(loaded);
		return loaded;
	}

	private bool IsMuted(SoundDefinition definition, bool asMusic)
	{
		return asMusic || definition.IsMusic ? MusicsMuted : SoundsMuted;
	}

	private void SetSoundsMuted(bool muted)
	{
		soundsMuted = muted;
		ApplyMute();
	}

	private void SetMusicsMuted(bool muted)
	{
		musicsMuted = muted;
		ApplyMute();
	}

	private void ApplyMute()
	{
		foreach (var pair in sounds)
		{
			foreach (Sound sound in pair.Value)
			{
				if (sound == null)
				{
					continue;
				}
				if (IsMuted(pair.Key, sound == music))
				{
					sound.MuteSound();
				}
				else
				{
					sound.UnmuteSound();
				}
			}
		}
	}
}
