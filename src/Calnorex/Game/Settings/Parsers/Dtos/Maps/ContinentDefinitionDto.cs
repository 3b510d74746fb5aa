/*
 * One continent of a map, with its identity, territory list, attack-wave settings, island flag,
 * two locks and a chest spawn setup. Territories arrive inside a territories wrapper, and each
 * territory has its own missions. This type is therefore the middle layer between a map and its
 * territory missions.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class ContinentDefinitionDto
	{
		[XmlArray(ElementName="territories", Namespace="http://www.calnorex.com/schema/game/maps", IsNullable=false)]
		[XmlArrayItem(ElementName="territory", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<TerritoryDefinitionDto> Territories;

		public ContinentDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }

		[XmlAttribute(AttributeName="name", Type=typeof(string))]
		public string Name{ get; set; }

		[XmlAttribute(AttributeName="max-territories-under-attack", Type=typeof(int))]
		public int MaxTerritoriesUnderAttack{ get; set; }

		/// <summary>
		/// Kept as the raw attribute string; nothing here parses it into separate waves.
		/// </summary>
		[XmlAttribute(AttributeName="territory-attack-waves", Type=typeof(string))]
		public string TerritoriesUnderAttackWaves{ get; set; }

		/// <summary>
		/// WaveIndexCode is read from the current-wave-counter attribute.
		/// </summary>
		[XmlAttribute(AttributeName="current-wave-counter", Type=typeof(int))]
		public int WaveIndexCode{ get; set; }

		[XmlAttribute(AttributeName="island", Type=typeof(bool))]
		public bool Island{ get; set; }

		/// <summary>
		/// The seal lock and the visibility lock are separate elements, both read into the same
		/// LockDto type.
		/// </summary>
		[XmlElement(ElementName="seal-lock", Namespace="http://www.calnorex.com/schema/game/maps")]
		public LockDto SealLock{ get; set; }

		[XmlElement(ElementName="visibility-lock", Namespace="http://www.calnorex.com/schema/game/maps")]
		public LockDto VisibilityLock{ get; set; }

		[XmlElement(ElementName="chest-spawn-configuration", Namespace="http://www.calnorex.com/schema/game/maps")]
		public ChestConstraintDto ChestConstraint{ get; set; }
	}
}
