/*
 * Tree node for sounds: a group takes its name and id from attributes, and its child groups and
 * sounds from repeated elements.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Sounds
{
	public class SoundsGroupDto
	{
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name
        {
            get; set;
        }

		[XmlAttribute(AttributeName = "id", Type = typeof(System.String))]
		public System.String Id {
			get; set;
		}
		
		/// <summary>
		/// Because this list holds the group's own type, groups can nest to any depth, in the same
		/// way as the top-level SoundsGroup list in SoundConfigDto.
		/// </summary>
		[XmlElement(ElementName = "soundsgroup", Namespace = "http://www.calnorex.com/schema/game/sound")]
		public List<SoundsGroupDto> SoundsGroup;

		[XmlElement(ElementName = "sound", Namespace = "http://www.calnorex.com/schema/game/sound")]
		public List<SoundDto> Sound;
	}
}
