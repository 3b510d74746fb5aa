/*
 * Root of the mission view document, a config element in the mapview schema namespace. It lists
 * each mission's view data under a missions wrapper.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;



namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	[XmlRoot(ElementName="config", Namespace="http://www.calnorex.com/schema/game/mapview")]
	[XmlInclude(typeof(MissionViewConfigDto))]
	public class MissionViewConfigDto
	{
		[XmlArray(ElementName="missions", Namespace="http://www.calnorex.com/schema/game/mapview", IsNullable=false)]
		[XmlArrayItem(ElementName="mission", Namespace="http://www.calnorex.com/schema/game/mapview")]
		public List<MissionViewDefinitionDto> Missions;
	
		public MissionViewConfigDto()
		{
		}
	}
}
