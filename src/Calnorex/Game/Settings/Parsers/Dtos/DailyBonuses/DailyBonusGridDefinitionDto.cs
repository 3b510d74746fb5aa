/*
 * Groups daily bonus entries under an integer grid id. The entries are declared as dailyBonus
 * elements through XmlElement rather than XmlArray.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;


namespace Calnorex.Game.Settings.Parsers.Dtos.DailyBonuses
{
	public class DailyBonusGridDefinitionDto
	{
		[XmlElement(ElementName="dailyBonus")]
		public List<DailyBonusDefinitionDto> DailyBonuses;

		public DailyBonusGridDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="id", Type=typeof(int))]
		public int Id{ get; set; }
	}
}
