/*
 * Lists the resistance settings as one string attribute for each kind: physical, magic, burn,
 * poison, frost, electricity, stone, daze, bleed and critical, plus a status immunities string.
 * Nothing is converted here, so every value stays raw attribute text, and this type checks no
 * number or list format.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class ResistancesDefinitionDto
	{
		[XmlAttribute(AttributeName = "physical", Type = typeof(string))]
		public string Physical { get; set; }

		[XmlAttribute(AttributeName = "magic", Type = typeof(string))]
		public string Magic { get; set; }

		[XmlAttribute(AttributeName = "burn", Type = typeof(string))]
		public string Burn { get; set; }

		[XmlAttribute(AttributeName = "poison", Type = typeof(string))]
		public string Poison { get; set; }

		[XmlAttribute(AttributeName = "frost", Type = typeof(string))]
		public string Frost { get; set; }

		[XmlAttribute(AttributeName = "electricity", Type = typeof(string))]
		public string Electricity { get; set; }

		[XmlAttribute(AttributeName = "stone", Type = typeof(string))]
		public string Stone { get; set; }

		[XmlAttribute(AttributeName = "daze", Type = typeof(string))]
		public string Daze { get; set; }

		[XmlAttribute(AttributeName = "bleed", Type = typeof(string))]
		public string Bleed { get; set; }

		[XmlAttribute(AttributeName = "critical", Type = typeof(string))]
		public string Critical { get; set; }

		/// <summary>
		/// All status immunities are held in this one string value.
		/// </summary>
		[XmlAttribute(AttributeName = "statusImmunities", Type = typeof(string))]
		public string StatusImmunities { get; set; }
	}
}
