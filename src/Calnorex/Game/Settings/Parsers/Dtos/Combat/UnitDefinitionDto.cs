/*
 * Defines one combat unit by integer code: optional attack flags, category, element, attack type,
 * a chest drop probability, an enemy-only flag, a tags string, a list of per-level stats and a
 * separate stats entry named statsLoop.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class UnitDefinitionDto
	{
		[XmlAttribute(AttributeName = "code", Type = typeof(int))]
		public int Code { get; set; }

		[XmlAttribute(AttributeName = "canAttack", Type = typeof(bool?))]
		public bool? CanAttack { get; set; }

		[XmlAttribute(AttributeName = "canBeAttacked", Type = typeof(bool?))]
		public bool? CanBeAttacked { get; set; }

		[XmlAttribute(AttributeName = "category", Type = typeof(string))]
		public string Category { get; set; }

		[XmlAttribute(AttributeName = "element", Type = typeof(string))]
		public string Element { get; set; }

		[XmlAttribute(AttributeName = "attackType", Type = typeof(string))]
		public string AttackType { get; set; }

		/// <summary>
		/// These two attributes use hyphenated names, unlike the camelCase names elsewhere; both
		/// values are non-nullable and read 0 and false when unset.
		/// </summary>
		[XmlAttribute(AttributeName = "chest-drop-probability", Type = typeof(int))]
		public int ChestProbability { get; set; }

		[XmlAttribute(AttributeName = "only-as-enemy", Type = typeof(bool))]
		public bool OnlyEnemy { get; set; }

		[XmlArray(ElementName = "levelStats", Namespace = "http://www.calnorex.com/schema/game/combat", IsNullable = false), XmlArrayItem(ElementName = "stats", Namespace = "http://www.calnorex.com/schema/game/combat")]
		public List<CombatStatsDto> Stats;

		/// <summary>
		/// A property read from a single statsLoop element, whose mapping gives no Namespace,
		/// unlike the levelStats array above it.
		/// </summary>
		[XmlElement(ElementName = "statsLoop")]
		public CombatStatsDto LastLevelLoop { get; set; }

		[XmlAttribute(AttributeName = "tags", Type = typeof(string))]
		public string Tags { get; set; }
	}
}
