using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	/// <summary>
	/// Mapper de la definicion de una oleada de terreno
	/// </summary>
	public class CombatTerrainWaveMapper : IMapper, IMapper<CombatTerrainWaveDefinition, CombatTerrainWaveDto, CombatRoomsDefinition> {
		/// <summary>
		/// Constructor
		/// </summary>
		public CombatTerrainWaveMapper() {
		}

		/// <summary>
		/// Parsea el origen en la definicion.
		/// </summary>
		/// <param name="source">Source.</param>
		/// <param name="roomsDef">Definition of the terrain rooms</param>
		public CombatTerrainWaveDefinition Map( CombatTerrainWaveDto source, CombatRoomsDefinition roomsDef ) {

			// Rooms and exits are resolved against the same rooms definition.
			List<CombatRoomDefinition> rooms = ParseRooms( source.Rooms, roomsDef );
			List<CombatRoomDefinition> exits = ParseRooms( source.RoomExits, roomsDef );

			return new CombatTerrainWaveDefinition( 
			source.Index,
			rooms,
			exits,
			source.PresentationTask, 
			source.UnitsPlaceholders );
		}

		/// <summary>
		/// Returns null, not an empty list, when the cell is null or empty, so callers must handle
		/// a null room list.
		/// </summary>
		public static List<CombatRoomDefinition> ParseRooms( string source, CombatRoomsDefinition roomsDef ) {

			string[] roomNames = null;
			List<CombatRoomDefinition> rooms = null;

			if( ! string.IsNullOrEmpty( source ) ) {

				roomNames = source.Split( ',' );

				rooms = new List<CombatRoomDefinition>(); 

				// Names are not trimmed, so spaces after commas become part of the name looked up;
				// resolution of unknown names is left to GetRoomDefinition.
				foreach( string r in roomNames ) {
					rooms.Add( roomsDef.GetRoomDefinition( r ) );
				}
			}

			return rooms;		  
		}
	}
}
