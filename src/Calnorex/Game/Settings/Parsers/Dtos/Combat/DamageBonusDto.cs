/*
 * Maps the min and max attributes of a damage bonus onto two ints, as one of the IUnitStatDto
 * types.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class DamageBonusDto : IUnitStatDto
	{
		[XmlAttribute(AttributeName = "min", Type = typeof(int))]
		public int Min { get; set; }

		[XmlAttribute(AttributeName = "max", Type = typeof(int))]
		public int Max { get; set; }
	}
}
