/*
 * View settings for one mission code: a controller name, a disabled flag, and the placement of the
 * mission. The placement is given by continent, territory and sea route codes plus x and y
 * coordinates.
 */
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Game.Settings.Parsers.Dtos.Items;



namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{public class MissionViewDefinitionDto
	{
		public MissionViewDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }

		[XmlAttribute(AttributeName="controller", Type=typeof(string))]
		public string Controller{ get; set; }

		[XmlAttribute(AttributeName="disabled", Type=typeof(bool))]
		public bool Disabled{ get; set; }

		/// <summary>
		/// Continent and territory are stored as integer codes, not as nested objects.
		/// </summary>
		[XmlAttribute(AttributeName="continent", Type=typeof(int))]
		public int ContinentCode{ get; set; }

		[XmlAttribute(AttributeName="territory", Type=typeof(int))]
		public int TerritoryCode{ get; set; }

		[XmlAttribute(AttributeName="seaRoute", Type=typeof(int))]
		public int SeaRoute{ get; set; }

		[XmlAttribute(AttributeName="x", Type=typeof(int))]
		public int X{ get; set; }

		[XmlAttribute(AttributeName="y", Type=typeof(int))]
		public int Y{ get; set; }
	}
}
