/*
 * Holds the display side of an equipment item, keyed by an integer code: name, parent anchor, hit
 * and equip sound ids, two optional visibility flags and per-level view stats.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class EquipmentViewDefinitionDto
	{
		[XmlAttribute(AttributeName = "code", Type = typeof(int))]
		public int Code { get; set; }

		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "parentAnchor", Type = typeof(string))]
		public string ParentAnchor { get; set; }

		[XmlAttribute(AttributeName = "hitSoundId", Type = typeof(string))]
		public string HitSoundId { get; set; }

		[XmlAttribute(AttributeName = "equipSoundId", Type = typeof(string))]
		public string EquipSoundId { get; set; }

		/// <summary>
		/// ShowInfo and ShowView are bool?, so each can be true, false or unset.
		/// </summary>
		[XmlAttribute(AttributeName = "showInfo", Type = typeof(bool?))]
		public bool? ShowInfo { get; set; }

		[XmlAttribute(AttributeName = "showView", Type = typeof(bool?))]
		public bool? ShowView { get; set; }

		/// <summary>
		/// Uses the same levelStats/stats layout as EquipmentDefinitionDto, but with
		/// CombatStatsViewDto items and IsNullable = true.
		/// </summary>
		[XmlArray(ElementName = "levelStats", Namespace = "http://www.calnorex.com/schema/game/combat", IsNullable = true), XmlArrayItem(ElementName = "stats", Namespace = "http://www.calnorex.com/schema/game/combat")]
		public List<CombatStatsViewDto> Stats;
	}
}
