/*
 * Describes one damage modifier by the opponent, status type and damage type it targets, with an
 * optional flat damage and an optional damage ratio.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class DamageModifierDto
	{
		[XmlAttribute(AttributeName = "opponent", Type = typeof(string))]
		public string Opponent { get; set; }

		[XmlAttribute(AttributeName = "statusType", Type = typeof(string))]
		public string StatusType { get; set; }

		[XmlAttribute(AttributeName = "damageType", Type = typeof(string))]
		public string DamageType { get; set; }

		/// <summary>
		/// Damage and DamageRatio are both int?, so either can be left null on its own.
		/// </summary>
		[XmlAttribute(AttributeName = "damage", Type = typeof(int?))]
		public int? Damage { get; set; }

		[XmlAttribute(AttributeName = "damageRatio", Type = typeof(int?))]
		public int? DamageRatio { get; set; }
	}
}
