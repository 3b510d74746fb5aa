/*
 * Root DTO for general configuration: a "config" element in the base game namespace holding stats,
 * repeated speed-up cost entries, and a wrapped list of daily bonus grids.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Stats;
using Calnorex.Commons.Settings.Parsers.Dtos.Timers;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Game.Settings.Parsers.Dtos.DailyBonuses;

namespace Calnorex.Commons.Settings.Parsers.Dtos
{
	[XmlRoot (ElementName = "config", Namespace = "http://www.calnorex.com/schema/game")]
	[XmlInclude(typeof(GeneralConfigDto))]
	public class GeneralConfigDto {

		[XmlAttribute (AttributeName="schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string xsiSchemaLocation = "schema/general-config.xsd";

		[XmlElement(ElementName = "stats", Namespace="http://www.calnorex.com/schema/game/stat")]
		public StatsDto Stats {
			get;
			set;
		}

		/// <summary>
		/// The "speedUpCostConfig" elements carry no namespace setting and repeat directly under
		/// config, with no wrapper element.
		/// </summary>
		[XmlElement(ElementName = "speedUpCostConfig")]
		public List<SpeedUpDto> SpeedUpCosts;

		/// <summary>
		/// Unlike SpeedUpCosts, the daily bonus grids sit inside a single "dailyBonusGrids"
		/// element.
		/// </summary>
		[XmlArray(ElementName = "dailyBonusGrids", Namespace="http://www.calnorex.com/schema/game", IsNullable=false),
		 XmlArrayItem(ElementName = "dailyBonusGrid", Namespace="http://www.calnorex.com/schema/game")]
		public List<DailyBonusGridDefinitionDto> DailyBonusGrids;
	}
}
