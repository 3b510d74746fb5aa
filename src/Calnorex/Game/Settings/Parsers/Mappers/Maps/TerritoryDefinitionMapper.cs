/*
 * Creates a TerritoryDefinition from the DTO code alone and then sets its visibility lock through
 * LockMapper from MapperFactory; unlike continents and sea routes, territories get no seal lock
 * and no chest constraint here.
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
    public class TerritoryDefinitionMapper : IMapper<TerritoryDefinition, TerritoryDefinitionDto>
    {
        public TerritoryDefinition Map(TerritoryDefinitionDto dto)
        {
            var result = new TerritoryDefinition(dto.Code);

            result.VisibilityLock = MapperFactory.Get<LockMapper>().Map(dto.VisibilityLock);

            return result;
        }
    }
}
