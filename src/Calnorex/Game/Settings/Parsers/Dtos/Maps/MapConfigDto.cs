/*
 * Root of the maps document, a config element in the maps schema namespace. It carries the map
 * definitions and the default unit stats, each list under its own wrapper, plus an xsi
 * schemaLocation attribute.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Game.Settings.Parsers.Dtos.Units;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	[XmlRoot(ElementName="config", Namespace="http://www.calnorex.com/schema/game/maps")]
	[XmlInclude(typeof(MapConfigDto))]
	public class MapConfigDto
	{
		[XmlArray(ElementName="maps", Namespace="http://www.calnorex.com/schema/game/maps", IsNullable=false)]
		[XmlArrayItem(ElementName="map", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<MapDefinitionDto> Maps;

		[XmlArray(ElementName="default-unit-stats", Namespace="http://www.calnorex.com/schema/game/maps", IsNullable=false)]
		[XmlArrayItem(ElementName="unit-stat", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<UnitLevelDto> UnitsLevels;

		/// <summary>
		/// Initialized in the field declaration, so every new instance starts with this relative
		/// schema path unless something overwrites it.
		/// </summary>
		[XmlAttribute(Namespace="http://www.w3.org/2001/XMLSchema-instance", AttributeName="schemaLocation")]
		public string xsiSchemaLocation = "schema/maps-config.xsd";
	
		public MapConfigDto()
		{
		}
	}
}
