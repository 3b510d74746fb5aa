/*
 * Root data object for a sound config element in the sound schema namespace, holding a list of
 * nested sound groups and a list of key-to-id sound links.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Sounds
{
	[XmlRoot(ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/sound")]
	[XmlInclude(typeof(SoundConfigDto))]
	public class SoundConfigDto
	{
        [XmlElement(ElementName = "soundsgroup", Namespace = "http://www.calnorex.com/schema/game/sound")]
		public List<SoundsGroupDto> SoundsGroup;

		/// <summary>
		/// Links sit as soundLink items inside one soundKeys wrapper element, while groups appear
		/// directly as repeated soundsgroup elements.
		/// </summary>
		[XmlArrayItem(ElementName = "soundLink", Namespace = "http://www.calnorex.com/schema/game/sound")]
		[XmlArray(ElementName = "soundKeys", Namespace = "http://www.calnorex.com/schema/game/sound", IsNullable = false)]
		public List<SoundLinkDto> SoundLinks;
	}
}
