/*
 * Pairs a skill type name with an integer modifier, both taken from attributes.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class SkillTypeDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "modifier", Type = typeof(int))]
		public int Modifier { get; set; }
	}
}
