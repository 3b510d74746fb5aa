/*
 * Holds the display data of units. UnitViewDefinitionsDto gathers the repeated unit elements, and
 * each UnitViewDefinitionDto gives a unit's code, an optional original code, name, tags, scale and
 * offsets, movement speed, several optional display flags, nested tasks, sounds and link elements,
 * and per-level view stats. Offsets are kept as raw strings, so this type does not check their
 * format.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class UnitViewDefinitionsDto
    {
		[XmlElement(ElementName = "unit", Namespace = "http://www.calnorex.com/schema/game/combat", Type = typeof(UnitViewDefinitionDto))]
		public List<UnitViewDefinitionDto> Units;
    }

	public class UnitViewDefinitionDto
	{
		[XmlAttribute(AttributeName = "code", Type = typeof(int))]
		public int Code { get; set; }

		/// <summary>
		/// OriginalCode is int?, so a view can carry no second code, while Code is a plain int.
		/// </summary>
		[XmlAttribute(AttributeName = "originalCode", Type = typeof(int?))]
		public int? OriginalCode { get; set; }
		
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "tags", Type = typeof(string))]
		public string Tags { get; set; }
		
		[XmlAttribute(AttributeName = "scale", Type = typeof(float?))]
		public float? Scale { get; set; }

		[XmlAttribute(AttributeName = "positionOffset", Type = typeof(string))]
		public string PositionOffset { get; set; }

		/// <summary>
		/// Speed is a non-nullable float, unlike Scale and OverheadFXScale, so it reads 0 when
		/// never set.
		/// </summary>
		[XmlAttribute(AttributeName = "speed", Type = typeof(float))]
		public float Speed { get; set; }
		
		[XmlAttribute(AttributeName = "lookAtAttacker", Type = typeof(bool?))]
		public bool? LookAtAttacker { get; set; }
		
		[XmlAttribute(AttributeName = "healthBalloonOffset", Type = typeof(string))]
		public string HealthBalloonOffset { get; set; }
		
		[XmlAttribute(AttributeName = "overheadFXScale", Type = typeof(float?))]
		public float? OverheadFXScale { get; set; }
		
		[XmlAttribute(AttributeName = "useSquadViewPos", Type = typeof(bool?))]
		public bool? UseSquadViewPos { get; set; }

		
		/// <summary>
		/// Tasks, Sounds and Link are public fields, each mapped from one child element in the
		/// combat namespace.
		/// </summary>
		[XmlElement(ElementName = "tasks", Namespace = "http://www.calnorex.com/schema/game/combat", Type = typeof(UnitViewTasksDefinitionDto))]
		public UnitViewTasksDefinitionDto Tasks;

		[XmlElement(ElementName = "sounds", Namespace = "http://www.calnorex.com/schema/game/combat", Type = typeof(UnitViewSoundsDefinitionDto))]
		public UnitViewSoundsDefinitionDto Sounds;

		[XmlElement(ElementName = "link", Namespace = "http://www.calnorex.com/schema/game/combat", Type = typeof(UnitViewLinkDefinitionDto))]
		public UnitViewLinkDefinitionDto Link;

		/// <summary>
		/// Like EquipmentViewDefinitionDto, the view stats use the levelStats/stats layout with
		/// IsNullable = true.
		/// </summary>
		[XmlArray(ElementName = "levelStats", Namespace = "http://www.calnorex.com/schema/game/combat", IsNullable = true), XmlArrayItem(ElementName = "stats", Namespace = "http://www.calnorex.com/schema/game/combat")]
		public List<CombatStatsViewDto> Stats;
	}
}
