/*
 * Maps one integer value attribute as the initiative modifier stat, an IUnitStatDto type.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class InitiativeModifierDto : IUnitStatDto
	{
		[XmlAttribute(AttributeName = "value", Type = typeof(int))]
		public int Value { get; set; }
	}
}
