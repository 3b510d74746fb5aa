/*
 * Turns events into sounds. A key is built from a code, tag or path together with the event type,
 * then matched against the sound link patterns in order, and the sound manager plays the id of the
 * first link that matches. The link list is read from SoundSettings on first use and cached. Each
 * NotifyEvent returns the played Sound, or null when no pattern matches.
 */
namespace Calnorex.Commons.Sounds
{
    using System.Collections.Generic;
    using Calnorex.Commons.Managers.Sounds;
    using Calnorex.Commons.Models.Sounds.Definitions;
    using Calnorex.Commons.Settings;
    using Calnorex.Commons.Settings.Sounds;

    public class InterpretSoundEvent
    {
        public InterpretSoundEvent()
        {
        }

        /// <summary>
        /// Must be assigned before any event matches a link, because playing goes through it.
        /// </summary>
        public SoundManager SoundManager { private get; set; }

        protected SoundSettings SoundSettings
        {
            get { return SettingsModel.Instance.GetSettings<SoundSettings>(); }
        }

        private List<SoundLinkDefinition> soundLinks;
        private List<SoundLinkDefinition> SoundLinks
        {
            get
            {
                if (soundLinks == null)
                {
                    // Fetched only while the cache is null, so later changes in the settings model
                    // are not seen unless the setter replaces the list.
                    soundLinks = SoundSettings.GetSoundLinks();
                }
                return soundLinks;
            }
            set
            {
                soundLinks = value;
            }
        }

        /// <summary>
        /// It looks for a sound using the tags.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="code">Code.</param>
        /// <param name="tags">Tags.</param>
        public Sound NotifyEvent(string eventType, int code, HashSet<string> tags)
        {
            // The key for the code is tried before any tag: code 42 with event tap builds
            // "42.tap".
            var key = string.Format("{0}.{1}", code, eventType);
            var soundId = FindSoundId(key);
            if(!string.IsNullOrEmpty(soundId))
            {
                return SoundManager.PlaySound(soundId.ToString());
            }
            else
            {
                // Tags are tried in the HashSet's enumeration order, which is unspecified, and the
                // first tag with a match ends the search.
                foreach(var tag in tags)
                {
                    key = string.Format("{0}.{1}", tag, eventType);
                    soundId = FindSoundId(key);
                    if(!string.IsNullOrEmpty(soundId))
                    {
                        return SoundManager.PlaySound(soundId);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Notifies the event.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="code">Code.</param>
        /// <param name="tag">unique Tag.</param>
        public Sound NotifyEvent(string eventType, int code, string tag)
        {
            var key = string.Format("{0}.{1}", code, eventType);
            var soundId = FindSoundId(key);
            if (!string.IsNullOrEmpty(soundId))
            {
                return SoundManager.PlaySound(soundId);
            }
            else
            {
                // Falls back to the single tag, for example "button.tap" for tag button and event
                // tap.
                key = string.Format("{0}.{1}", tag, eventType);
                soundId = FindSoundId(key);
                if (!string.IsNullOrEmpty(soundId))
                {
                    return SoundManager.PlaySound(soundId);
                }
            }
            return null;
        }

        /// <summary>
        /// Notifies an event that usually is triggered by a action 
        /// which doesn't relay upon View (Like App Actions, or Movements)
        /// 
        /// It creates the key as path.eventType.
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="path">Path.</param>
        public Sound NotifyEvent(string eventType, string path)
        {
            // Only the path key is tried, with no code or tag fallback.
            var key = string.Format("{0}.{1}", path, eventType);
            var soundId = FindSoundId(key);
            if (!string.IsNullOrEmpty(soundId))
            {
                return SoundManager.PlaySound(soundId);
            }
            return null;
        }

        private string FindSoundId(string key)
        {
            // The first link whose pattern matches wins, so earlier links take precedence over
            // broader ones later in the list.
            foreach (var link in SoundLinks)
            {
                if (link.RegEx.IsMatch(key)) 
                {
                    return link.Id;
                }
            }
            return null;
        }
	}
}
