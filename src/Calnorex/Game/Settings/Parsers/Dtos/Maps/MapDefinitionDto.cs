/*
 * One map, with an integer code, a name, its continents and its sea routes. Continents reach
 * missions through territories, while sea routes hold missions directly, so missions can sit on
 * either path.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class MapDefinitionDto
	{
		[XmlArray(ElementName="continents", Namespace="http://www.calnorex.com/schema/game/maps", IsNullable=false)]
		[XmlArrayItem(ElementName="continent", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<ContinentDefinitionDto> Continents;

		/// <summary>
		/// Sea routes form a list beside the continents, not inside them.
		/// </summary>
		[XmlArray(ElementName="sea-routes", Namespace="http://www.calnorex.com/schema/game/maps", IsNullable=false)]
		[XmlArrayItem(ElementName="sea-route", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<SeaRouteDefinitionDto> SeaRoutes;
		
		public MapDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }

		[XmlAttribute(AttributeName="name", Type=typeof(string))]
		public string Name{ get; set; }
	}
}
