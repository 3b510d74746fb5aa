/*
 * A sea route on a map, with a code, a name, its own missions, and the same lock and chest spawn
 * elements a continent has, but no territories. Its missions sit directly under the route in a
 * missions wrapper.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class SeaRouteDefinitionDto
	{
		[XmlArray(ElementName="missions", Namespace="http://www.calnorex.com/schema/game/maps", IsNullable=false)]
		[XmlArrayItem(ElementName="mission", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<MissionDefinitionDto> Missions;

		public SeaRouteDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }

		[XmlAttribute(AttributeName="name", Type=typeof(string))]
		public string Name{ get; set; }

		/// <summary>
		/// Both locks use LockDto and are read from distinct element names.
		/// </summary>
		[XmlElement(ElementName="seal-lock", Namespace="http://www.calnorex.com/schema/game/maps")]
		public LockDto SealLock{ get; set; }

		[XmlElement(ElementName="visibility-lock", Namespace="http://www.calnorex.com/schema/game/maps")]
		public LockDto VisibilityLock{ get; set; }

		[XmlElement(ElementName="chest-spawn-configuration", Namespace="http://www.calnorex.com/schema/game/maps")]
		public ChestConstraintDto ChestConstraint{ get; set; }
	}
}
