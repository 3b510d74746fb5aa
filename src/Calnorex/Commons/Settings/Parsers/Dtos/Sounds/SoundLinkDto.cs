/*
 * Data object pairing a string key with a string id; it serves as the item type of the SoundLinks
 * list in SoundConfigDto.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Sounds
{
	public class SoundLinkDto
	{
		public SoundLinkDto()
		{
		}

		
		[XmlAttribute(AttributeName = "key", Type = typeof(System.String))]
		public System.String Key {
			get; set;
		}
		
		[XmlAttribute(AttributeName = "id", Type = typeof(System.String))]
		public System.String Id {
			get; set;
		}
	}
}
