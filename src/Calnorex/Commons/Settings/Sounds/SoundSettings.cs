/*
 * Holds the sound definitions indexed both by group path and by id, plus the ordered list of sound
 * link definitions that event interpretation scans for a matching pattern. Lookups go straight to
 * the multi-dictionaries supplied at construction.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Sounds.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Commons.Settings.Sounds
{
    public class SoundSettings : ISettings
    {
        private Dictionary<string, SoundDefinition> Sounds;

        private MultiDictionary<string, SoundDefinition> SoundsGroup;
        private MultiDictionary<string, SoundDefinition> SoundsById;

        private List<SoundLinkDefinition> soundLinks;

        public SoundSettings(MultiDictionary<string, SoundDefinition> soundsGroup, MultiDictionary<string, SoundDefinition> soundsById, List<SoundLinkDefinition> soundLinks)
        {
            SoundsGroup = soundsGroup;
            SoundsById = soundsById;
            this.soundLinks = soundLinks;
        }

        public IList<SoundDefinition> GetSoundDefsByGroupPath(string groupName)
        {
            return SoundsGroup[groupName];
        }

        public IList<SoundDefinition> GetSoundDefsById(string id)
        {
            return SoundsById[id];
        }

        public List<SoundLinkDefinition> GetSoundLinks()
        {
            // The stored list itself is returned, so every caller shares the same instance.
            return soundLinks;
        }
    }
}
