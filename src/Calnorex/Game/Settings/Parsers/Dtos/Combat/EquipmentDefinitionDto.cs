/*
 * Defines one equipment item for combat: an integer code, category, element, equipment type,
 * attack type and a tags string, plus a list of CombatStatsDto entries, one per level.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class EquipmentDefinitionDto
	{
		[XmlAttribute(AttributeName = "code", Type = typeof(int))]
		public int Code { get; set; }

		[XmlAttribute(AttributeName = "category", Type = typeof(string))]
		public string Category { get; set; }

		[XmlAttribute(AttributeName = "element", Type = typeof(string))]
		public string Element { get; set; }

		[XmlAttribute(AttributeName = "equipmentType", Type = typeof(string))]
		public string EquipmentType { get; set; }

		[XmlAttribute(AttributeName = "attackType", Type = typeof(string))]
		public string AttackType { get; set; }

		[XmlAttribute(AttributeName = "tags", Type = typeof(string))]
		public string Tags { get; set; }

		/// <summary>
		/// A public field rather than a property, mapped from a levelStats wrapper of stats items
		/// in the combat namespace; it declares IsNullable = false, where the view counterpart
		/// declares true.
		/// </summary>
		[XmlArray(ElementName = "levelStats", Namespace = "http://www.calnorex.com/schema/game/combat", IsNullable = false), XmlArrayItem(ElementName = "stats", Namespace = "http://www.calnorex.com/schema/game/combat")]
		public List<CombatStatsDto> Stats;
	}
}
