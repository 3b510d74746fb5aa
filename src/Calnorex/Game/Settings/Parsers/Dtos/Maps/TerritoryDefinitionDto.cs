/*
 * A territory within a continent, identified by an integer code, with its missions under a
 * missions wrapper and a visibility lock. Unlike continents and sea routes, it has no seal lock
 * and no chest setup.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class TerritoryDefinitionDto
	{
		[XmlArray(ElementName="missions", Namespace="http://www.calnorex.com/schema/game/maps", IsNullable=false)]
		[XmlArrayItem(ElementName="mission", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<MissionDefinitionDto> Missions;

		public TerritoryDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }

		[XmlElement(ElementName="visibility-lock", Namespace="http://www.calnorex.com/schema/game/maps")]
		public LockDto VisibilityLock{ get; set; }
	}
}
