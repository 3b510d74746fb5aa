/*
 * A rarity category and its integer selector weight, both read from XML attributes.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Rarities
{
	public class RarityDto
	{
		public RarityDto()
		{
		}

		[XmlAttribute(AttributeName="selectorWeight", Type=typeof(int))]
		public int SelectorWeight{ get; set; }

		[XmlAttribute(AttributeName="category", Type=typeof(string))]
		public string Category{ get; set; }
	}
}
