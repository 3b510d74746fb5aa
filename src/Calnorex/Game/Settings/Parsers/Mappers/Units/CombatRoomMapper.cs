using UnityEngine;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	/// <summary>
	/// Mapper de la definicion de una <see cref="CombatRoomDefinition"/>.
	/// </summary>
	public class CombatRoomMapper : IMapper, IMapper<CombatRoomDefinition, CombatRoomDto, string, Vector3, Vector3> {
		/// <summary>
		/// Constructor
		/// </summary>
		public CombatRoomMapper() { }

		/// <summary>
		/// Parsea el origen en destino.
		/// </summary>
		/// <returns>The map.</returns>
		/// <param name="source">Source.</param>
		/// <param name="prefabsPath">Path to the room prefabs directory</param>
		/// <param name="defaultPosition">default position of the room when instantiated into a combat</param>
		/// <param name="defaultSize">default room size</param>
		public CombatRoomDefinition Map(CombatRoomDto source, string prefabsPath, Vector3 defaultPosition, Vector3 defaultSize) {
			// With no prefab the room keeps a null prefab path instead of the bare directory; a
			// set prefab is appended to prefabsPath as is, so prefabsPath must end with its
			// separator.
			string roomPrefab = !string.IsNullOrEmpty(source.Prefab) ? prefabsPath + source.Prefab : null;

			// Position and size each fall back to their default independently when their cell is
			// empty, so a row may override one and keep the other.
			Vector3 position = defaultPosition;
			if( !string.IsNullOrEmpty( source.Position ) ) {
				position = CsvHelper.GetVector3( source.Position );
			}

			Vector3 size = defaultSize;
			if(!string.IsNullOrEmpty(source.Size)){
				size = CsvHelper.GetVector3( source.Size );
			}

			return new CombatRoomDefinition( 
				source.Id,
				roomPrefab,
				position, 
				size
			);
		}
	}
}
