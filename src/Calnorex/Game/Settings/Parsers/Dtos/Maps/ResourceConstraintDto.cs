/*
 * One resource option for chest spawning: its code, a weight, and min and max bounds, all integers
 * read from XML attributes.
 */
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class ResourceConstraintDto
	{
		public ResourceConstraintDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }

		[XmlAttribute(AttributeName="weight", Type=typeof(int))]
		public int Weight{ get; set; }

		[XmlAttribute(AttributeName="min", Type=typeof(int))]
		public int Min{ get; set; }

		[XmlAttribute(AttributeName="max", Type=typeof(int))]
		public int Max{ get; set; }
	}
}
