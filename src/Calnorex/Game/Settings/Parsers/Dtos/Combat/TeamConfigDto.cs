/*
 * Maps the root config element of the team namespace into nested lists: a config holds teams, each
 * named team holds waves, each wave holds units, and each unit gives a code, a level and an
 * optional slot. Every level is a list field filled from repeated child elements in the team
 * namespace, not the combat namespace the other types use.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	[XmlRoot(ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/team")]
	[XmlInclude(typeof(TeamConfigDto))]
	public class TeamConfigDto
	{
		[XmlElement(ElementName = "team", Namespace = "http://www.calnorex.com/schema/game/team", Type = typeof(TeamDto))]
		public List<TeamDto> Teams;
	}

	public class TeamDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlElement(ElementName = "wave", Namespace = "http://www.calnorex.com/schema/game/team", Type = typeof(TeamWaveDto))]
		public List<TeamWaveDto> Waves;
	}

	public class TeamWaveDto
	{
		[XmlElement(ElementName = "unit", Namespace = "http://www.calnorex.com/schema/game/team", Type = typeof(TeamUnitDto))]
		public List<TeamUnitDto> Units;
	}

	public class TeamUnitDto
	{
		/// <summary>
		/// Slot is int?, so a unit can have no fixed slot, while Code and Level are plain ints that
		/// read 0 when unset.
		/// </summary>
		[XmlAttribute(AttributeName = "slot", Type = typeof(int?))]
		public int? Slot { get; set; }

		[XmlAttribute(AttributeName = "code", Type = typeof(int))]
		public int Code { get; set; }

		[XmlAttribute(AttributeName = "level", Type = typeof(int))]
		public int Level { get; set; }
	}
}
