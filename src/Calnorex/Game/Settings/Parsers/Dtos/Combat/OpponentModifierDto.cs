using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	/// <summary>
	/// A unit type's modifier against one opponent type. Damage, DamageRatio and Distance are
	/// optional and may be null.
	/// </summary>
	public class OpponentModifierDto
	{
		[XmlAttribute(AttributeName = "opponent", Type = typeof(string))]
		public string Opponent { get; set; }

		[XmlAttribute(AttributeName = "damage", Type = typeof(int?))]
		public int? Damage { get; set; }

		[XmlAttribute(AttributeName = "damageRatio", Type = typeof(int?))]
		public int? DamageRatio { get; set; }

		[XmlAttribute(AttributeName = "distance", Type = typeof(float?))]
		public float? Distance { get; set; }
	}
}
