/*
 * Parses sound configuration into a SoundSettings object and adds it to the context's settings
 * model. Sound groups are walked recursively, building a slash-separated asset path from group
 * names; each sound is stored under its group path and, when ids are present, under both its own
 * id and its group id. Sound link keys are rewritten as regular expression patterns and sorted by
 * specificity. Map runs the group walk to completion before it adds the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Calnorex.Commons.Models.Sounds.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Sounds;
using Calnorex.Commons.Settings.Sounds;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Commons.Settings.Parsers
{
    public class SoundSettingsParser : BaseSettingsParser<SoundConfigDto>
    {
        public SoundSettingsParser(string path) : base(path) {}

        protected override IEnumerator Map(SoundConfigDto config, ParserContext context)
        {
            // Counts only top-level groups; nested groups are not included.
            TotalObjects = config.SoundsGroup.Count;
            MultiDictionary<string, SoundDefinition> soundsGroupMap = new MultiDictionary<string, SoundDefinition>();
            MultiDictionary<string, SoundDefinition> soundsById = new MultiDictionary<string, SoundDefinition>();
            List<SoundLinkDefinition> soundLinks = new List<SoundLinkDefinition>();
            
            // Calling the iterator method does not run it; the walk happens in the loop below, so
            // the links are parsed first.
            IEnumerator parseEnum = ParseSoundsGroup(soundsGroupMap, soundsById, string.Empty, config.SoundsGroup);
            ParseSoundPath(soundLinks, config.SoundLinks);
            
            while (parseEnum.MoveNext()) 
                yield return parseEnum.Current;

            context.SettingsModel.AddSettings(CreateSettings(soundsGroupMap, soundsById, soundLinks));
        }

        protected IEnumerator ParseSoundsGroup(MultiDictionary<string, SoundDefinition> soundsGroupMap, MultiDictionary<string, SoundDefinition> soundsById, string assetPath, List<SoundsGroupDto> soundsGroupDto)
        {
            foreach (SoundsGroupDto group in soundsGroupDto)
            {
                // Top-level groups start from an empty path, so groups "Ui" then "Buttons" give
                // "Ui/Buttons/", and a sound "Click" inside gets "Ui/Buttons/Click".
                string tmpPath = assetPath + group.Name + "/";
                if (group.SoundsGroup != null)
                {
                    // Child groups are walked before this group's own sounds, so nested sounds are
                    // added to the maps first.
                    IEnumerator traverseEnumerator = ParseSoundsGroup(soundsGroupMap, soundsById, tmpPath, group.SoundsGroup);
                    while (traverseEnumerator.MoveNext()) 
                        yield return traverseEnumerator.Current;
                }
                if (group.Sound != null)
                    ParseSounds(soundsGroupMap, soundsById, tmpPath, group.Id, group.Sound);
            }
        }

        protected void ParseSounds(MultiDictionary<string, SoundDefinition> soundsGroupMap, MultiDictionary<string, SoundDefinition> soundsById, string groupPath, string groupId, List<SoundDto> soundsDto)
        {
            foreach ( SoundDto sound in soundsDto )
            {
                // Writes the fallback back into the DTO, so a sound without an id uses its name as
                // id.
                sound.Id = !String.IsNullOrEmpty(sound.Id) ? sound.Id : sound.Name;

                // Missing loop and adjust-speed flags become false and a missing volume becomes 1.
                SoundDefinition definition =
                    new SoundDefinition( 
                        sound.Name, 
                         sound.Id,
                        groupPath + sound.Name, 
                        sound.Loop.HasValue && sound.Loop.Value, 
                        sound.Repeat, 
                        sound.FadeTime, 
                        sound.Pitch, 
                        sound.Delay, 
                        !sound.Volume.HasValue ? 1 : sound.Volume.Value, 
                        sound.AdjustSpeed.HasValue && sound.AdjustSpeed.Value, 
                        sound.SoundType
                    );
                // Several sounds share one group-path key, which the multi-valued dictionary
                // allows.
                soundsGroupMap.Add(groupPath, definition);
                // Without a group id the sound is only reachable by group path, and an error is
                // logged.
                if (definition.Id != null && groupId != null)
                {
                    // Registered twice, so a lookup by group id returns every sound of that group.
                    soundsById.Add(definition.Id, definition);
                    soundsById.Add(groupId, definition);
                }
                else
                    log.Error("sound Id not defined.");
            }
            
        }

        private void ParseSoundPath(List<SoundLinkDefinition> soundLinks, List<SoundLinkDto> soundsLinkDto)
        {
            Regex regexSpecialChar = new Regex(@"([\(\)\.\[\]])"); // add more special chars if needed
            foreach(SoundLinkDto data in soundsLinkDto)
            {
                // Escapes parentheses, dots and brackets and turns each asterisk into ".*", so
                // "ui.click*" becomes the pattern "ui\.click.*".
                string newKey = regexSpecialChar.Replace( data.Key, @"\$1" ).Replace( "*", ".*" );
                soundLinks.Add( new SoundLinkDefinition( newKey , data.Id ) );
            }
            
            soundLinks.Sort(SortSoundLink);
        }
        
        private int SortSoundLink( SoundLinkDefinition item1 , SoundLinkDefinition item2 )
        {
            // Names split into more dot-separated parts sort first, e.g. three parts before two.
            string[] split1 = item1.Name.Split( '.' );
            string[] split2 = item2.Name.Split( '.' );
            
            int count1 = split1.Length;
            int count2 = split2.Length;
            
            int result = SortCount( count1 , count2 );
            
            if(result == 0) // same points
            {
                // On a tie, names without an asterisk come first; between two names with
                // asterisks, the one with fewer asterisks comes first.
                if(item1.Name.Contains( "*" ) && item2.Name.Contains( "*" ) ) // have asterisc
                {
                    int asteriscCount1 = item1.Name.Split( '*').Length;
                    int asteriscCount2 = item2.Name.Split( '*' ).Length;
                    result = SortAsterysc( asteriscCount1 , asteriscCount2 );
                }
                else if(!item1.Name.Contains( "*" ) && item2.Name.Contains( "*" ) )
                {
                    result = -1;
                }
                else if(item1.Name.Contains( "*" ) && !item2.Name.Contains( "*" ) )
                {
                    result = 1;
                }
            }
            
            return result;
        }

        private int SortCount( int count1 , int count2 )
        {
            // Reversed on purpose: a larger count returns -1, giving descending order.
            if( count1 > count2 )
            {
                return -1;
            }
            if( count2 > count1 )
            {
                return 1;
            }
            
            return 0;
        }

        private int SortAsterysc( int count1 , int count2 )
        {
            // Ascending order: a larger asterisk count returns 1 and sorts later.
            if(count1 > count2 )
            {
                return 1;
            }
            
            if( count2 > count1 )
            {
                return -1;
            }
            
            return 0;
        }
        
        /// <summary>
        /// Virtual so a subclass can return a different settings object built from the same maps
        /// and links.
        /// </summary>
        protected virtual ISettings CreateSettings(MultiDictionary<string, SoundDefinition> soundsGroupMap, MultiDictionary<string, SoundDefinition> soundsById, List<SoundLinkDefinition> soundLinks) 
        {
            return new SoundSettings(soundsGroupMap, soundsById, soundLinks);
        }
    }
}
