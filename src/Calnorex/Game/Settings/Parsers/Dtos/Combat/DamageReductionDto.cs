/*
 * Maps one integer value attribute as the damage reduction stat.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class DamageReductionDto : IUnitStatDto
	{
		[XmlAttribute(AttributeName = "value", Type = typeof(int))]
		public int Value { get; set; }
	}
}
