/*
 * Combat rules for a mission. The round and slot limits and the weather are nullable ints, so an
 * unset rule stays distinct from zero. The restricted tags and the special rule are kept as raw
 * strings.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class CombatConstraintDto
	{
		public CombatConstraintDto()
		{
		}

		[XmlAttribute(AttributeName="max-rounds", Type=typeof(int?))]
		public int? MaxRounds{ get; set; }

		[XmlAttribute(AttributeName="max-slots", Type=typeof(int?))]
		public int? MaxSlots{ get; set; }

		/// <summary>
		/// The property is ForbiddenTags, but the XML name is restricted-unit-tags.
		/// </summary>
		[XmlAttribute(AttributeName="restricted-unit-tags", Type=typeof(string))]
		public string ForbiddenTags{ get; set; }

		[XmlAttribute(AttributeName="weather", Type=typeof(int?))]
		public int? Weather{ get; set; }

		[XmlAttribute(AttributeName="special-rule", Type=typeof(string))]
		public string SpecialRule{ get; set; }
	}
}
