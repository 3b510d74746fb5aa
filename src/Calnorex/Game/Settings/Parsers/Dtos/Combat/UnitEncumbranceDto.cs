/*
 * Maps one integer value attribute as the encumbrance stat, an IUnitStatDto type.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class UnitEncumbranceDto : IUnitStatDto
	{
		[XmlAttribute(AttributeName = "value", Type = typeof(int))]
		public int Value { get; set; }
	}
}
