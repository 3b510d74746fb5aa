/*
 * Root DTO for gaming configuration: a "config" element in the gaming namespace with
 * "achievements" and "leaderboards" wrappers. Their items become AchievementDefinitionDto and
 * LeaderboardDefinitionDto entries.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Gaming
{
	[XmlRoot (ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/gaming")]
	[XmlInclude(typeof(GamingConfigDto))]
	public class GamingConfigDto
	{
		public GamingConfigDto() 
		{
		}

		/// <summary>
		/// Initialized to the gaming schema path. The attribute belongs to the XML Schema instance
		/// namespace, not the gaming one.
		/// </summary>
		[XmlAttribute (AttributeName="schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string xsiSchemaLocation = "schema/gaming-config.xsd";

		[XmlArray(ElementName = "achievements", Namespace="http://www.calnorex.com/schema/game/gaming", IsNullable=false),
		 XmlArrayItem(ElementName = "achievement", Namespace="http://www.calnorex.com/schema/game/gaming")]
		public List<AchievementDefinitionDto> Achievements;
		
		/// <summary>
		/// Leaderboards use the same wrapper-plus-item layout as achievements, in the same
		/// namespace.
		/// </summary>
		[XmlArray(ElementName = "leaderboards", Namespace="http://www.calnorex.com/schema/game/gaming", IsNullable=false),
		 XmlArrayItem(ElementName = "leaderboard", Namespace="http://www.calnorex.com/schema/game/gaming")]
		public List<LeaderboardDefinitionDto> Leaderboards;
	}
}
