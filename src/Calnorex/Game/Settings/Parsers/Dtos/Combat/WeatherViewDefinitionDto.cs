/*
 * Pairs a weather code with the combat stats view for that weather, read from a nested stats
 * element.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class WeatherViewDefinitionDto
	{
		[XmlElement(ElementName="stats", Namespace="http://www.calnorex.com/schema/game/combat")]
		public CombatStatsViewDto Stats;

		public WeatherViewDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }
	}
}
