/*
 * Describes a range stat by a minimum and a size, both ints, together with the name of a fire task
 * held as a string.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class RangeDto : IUnitStatDto
	{
		[XmlAttribute(AttributeName = "min", Type = typeof(long))]
		public int Min { get; set; }

		[XmlAttribute(AttributeName = "size", Type = typeof(long))]
		public int Size { get; set; }

		[XmlAttribute(AttributeName = "fireTask", Type = typeof(string))]
		public string FireTask { get; set; }
	}
}
