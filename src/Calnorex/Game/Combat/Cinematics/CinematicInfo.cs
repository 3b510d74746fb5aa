/*
 * Describes a cinematic to play: its prefab path, a dictionary of localization replacements and a
 * dictionary of extra data handed to scenographers, both starting empty. Fade-out and skipping are
 * enabled by default.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Combat.Cinematics
{
	public class CinematicInfo
	{
		public Dictionary<string, object> ReplaceObject;
		public Dictionary<string, object> ExtraData;
		public bool FadeOut;
		public bool SkipEnabled;

		public CinematicInfo(string prefabPath)
		{
			PrefabPath = prefabPath;
			ReplaceObject = new Dictionary<string, object>();
			ExtraData = new Dictionary<string, object>();
			FadeOut = true;
			SkipEnabled = true;
		}

		public string PrefabPath { get; private set; }

		/// <summary>
		/// Setting an existing key replaces its earlier value.
		/// </summary>
		public void AddLocalization(string key, object value)
		{
			ReplaceObject[key] = value;
		}

		public void AddExtraData(string key, object value)
		{
			ExtraData[key] = value;
		}
	}
}
