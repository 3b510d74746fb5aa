/*
 * Holds the display side of a skill, a name and a special string, both kept as raw attribute text.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class SkillViewDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "special", Type = typeof(string))]
		public string Special { get; set; }
	}
}
