/*
 * Maps a map definition DTO to a MapDefinition by passing only its code and name to the
 * constructor; unlike the continent and sea route mappers, it involves no lock, chest or nested
 * mapper.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Maps;
using UnityEngine;

namespace Calnorex.Game.Settings.Parsers.Mappers.Maps
{
    public class MapDefinitionMapper : IMapper<MapDefinition, MapDefinitionDto>
    {
        public MapDefinition Map(MapDefinitionDto dto)
        {
            var result = new MapDefinition(dto.Code, dto.Name);

            return result;
        }
    }
}
