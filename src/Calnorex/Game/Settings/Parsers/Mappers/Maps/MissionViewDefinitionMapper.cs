/*
 * Copies a mission view DTO straight into a MissionViewDefinition, passing its codes, disabled
 * flag, continent, territory and sea route values and its X and Y position to the constructor
 * unchanged, with no nested mappers or parsing.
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
    public class MissionViewDefinitionMapper : IMapper<MissionViewDefinition, MissionViewDefinitionDto>
    {

        public MissionViewDefinition Map(MissionViewDefinitionDto dto)
        {

            var result = new MissionViewDefinition(dto.Code, dto.Controller, dto.Disabled, dto.ContinentCode, dto.TerritoryCode, dto.SeaRoute, dto.X, dto.Y);

            return result;
        }
    }
}
