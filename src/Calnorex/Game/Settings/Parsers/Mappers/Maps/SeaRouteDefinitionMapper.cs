/*
 * Builds a SeaRouteDefinition from its code and name, then attaches a seal lock and a visibility
 * lock from one shared LockMapper and a chest constraint from ChestConstraintMapper, which are the
 * same steps the continent mapper takes.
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
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Maps
{
    public class SeaRouteDefinitionMapper : IMapper<SeaRouteDefinition, SeaRouteDefinitionDto>
    {
        public SeaRouteDefinition Map(SeaRouteDefinitionDto dto)
        {
            var result = new SeaRouteDefinition(dto.Code, dto.Name);

            var lockMapper = MapperFactory.Get<LockMapper>();
            result.SealLock = lockMapper.Map(dto.SealLock);

            result.VisibilityLock = lockMapper.Map(dto.VisibilityLock);

            var chestConstraintMapper = MapperFactory.Get<ChestConstraintMapper>();
            // This stays null when the sea route DTO has no chest section.
            result.ChestConstraint = chestConstraintMapper.Map(dto.ChestConstraint);

            return result;
        }
    }
}
