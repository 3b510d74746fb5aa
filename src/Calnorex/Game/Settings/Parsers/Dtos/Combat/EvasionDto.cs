/*
 * Maps one float value attribute as the evasion stat, an IUnitStatDto type.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class EvasionDto : IUnitStatDto
	{
		[XmlAttribute(AttributeName = "value", Type = typeof(float))]
		public float Value { get; set; }
	}
}
