/*
 * One enemy unit rule inside an army constraint. Codes and tags are raw strings, alongside a
 * minimum upgrade level, a wave number and an optional mission-target flag.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class UnitConstraintDto
	{
		public UnitConstraintDto()
		{
		}

		[XmlAttribute(AttributeName="codes", Type=typeof(string))]
		public string Codes{ get; set; }

		[XmlAttribute(AttributeName="tags", Type=typeof(string))]
		public string Tags{ get; set; }

		[XmlAttribute(AttributeName="min-upgrade-level", Type=typeof(int))]
		public int MinLevel{ get; set; }

		[XmlAttribute(AttributeName="wave", Type=typeof(int))]
		public int Wave{ get; set; }

		[XmlAttribute(AttributeName="mission-target", Type=typeof(bool?))]
		public bool? MissionTarget{ get; set; }
	}
}
