/*
 * Defines one status effect: name, status class and type, override and damage-type strings, an
 * optional chance and duration, whether it is removed on death, an apply value, a raw params
 * string and one nested buff element.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class StatusDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "statusClass", Type = typeof(string))]
		public string StatusClass { get; set; }

		[XmlAttribute(AttributeName = "type", Type = typeof(string))]
		public string Type { get; set; }

		[XmlAttribute(AttributeName = "overrides", Type = typeof(string))]
		public string Overrides { get; set; }

		[XmlAttribute(AttributeName = "damageTypes", Type = typeof(string))]
		public string DamageTypes { get; set; }

		/// <summary>
		/// Chance, Duration and RemoveOnDeath below are nullable, so each can be unset rather than
		/// 0 or false.
		/// </summary>
		[XmlAttribute(AttributeName = "chance", Type = typeof(int?))]
		public int? Chance { get; set; }

		[XmlAttribute(AttributeName = "duration", Type = typeof(int?))]
		public int? Duration { get; set; }
		
		[XmlAttribute(AttributeName = "removeOnDeath", Type = typeof(bool?))]
		public bool? RemoveOnDeath { get; set; }
		
		/// <summary>
		/// ApplyValue is kept as a string, so this type does not check its format.
		/// </summary>
		[XmlAttribute(AttributeName = "applyValue", Type = typeof(string))]
		public string ApplyValue { get; set; }

		[XmlAttribute(AttributeName = "params", Type = typeof(string))]
		public string Params { get; set; }

		/// <summary>
		/// A public field mapped from a single buff child element in the combat namespace.
		/// </summary>
		[XmlElement(ElementName = "buff", Namespace = "http://www.calnorex.com/schema/game/combat", Type = typeof(BuffDto))]
		public BuffDto Buff;
	}
}
