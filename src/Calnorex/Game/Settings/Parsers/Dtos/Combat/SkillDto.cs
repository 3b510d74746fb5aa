/*
 * Defines one combat skill: name and trigger, cooldown settings, an optional use limit and chance,
 * a skill class and task name, a raw params string, and the list of attacks it performs.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class SkillDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "trigger", Type = typeof(string))]
		public string Trigger { get; set; }

		/// <summary>
		/// InitialCooldown is int? while Cooldown is a plain int, so only the first can be unset;
		/// Cooldown reads 0 on a new instance.
		/// </summary>
		[XmlAttribute(AttributeName = "initialCooldown", Type = typeof(int?))]
		public int? InitialCooldown { get; set; }

		[XmlAttribute(AttributeName = "cooldown", Type = typeof(int))]
		public int Cooldown { get; set; }

		[XmlAttribute(AttributeName = "uses", Type = typeof(int?))]
		public int? Uses { get; set; }

		[XmlAttribute(AttributeName = "chance", Type = typeof(float?))]
		public float? Chance { get; set; }
		
		[XmlAttribute(AttributeName = "skillClass", Type = typeof(string))]
		public string SkillClass { get; set; }

		[XmlAttribute(AttributeName = "taskName", Type = typeof(string))]
		public string TaskName { get; set; }

		[XmlAttribute(AttributeName = "params", Type = typeof(string))]
		public string Params { get; set; }

		/// <summary>
		/// Attacks is a public field read from an attacks wrapper of attack items in the combat
		/// namespace, declared IsNullable = false.
		/// </summary>
		[XmlArray(ElementName = "attacks", Namespace = "http://www.calnorex.com/schema/game/combat", IsNullable = false), XmlArrayItem(ElementName = "attack", Namespace = "http://www.calnorex.com/schema/game/combat")]
		public List<AttackDto> Attacks;
	}
}
