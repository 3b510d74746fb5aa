/*
 * Maps one resource entry of a chest section to a ResourceConstraint, passing its code, weight and
 * min and max bounds unchanged to the constructor; ChestConstraintMapper calls it once for each
 * entry in a chest's resource list.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using System.Linq;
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
    public class ResourceConstraintMapper : IMapper<ResourceConstraint, ResourceConstraintDto>
    {
        public ResourceConstraint Map(ResourceConstraintDto dto)
        {
            var result = new ResourceConstraint(dto.Code, dto.Weight, dto.Min, dto.Max);

            return result;
        }
    }
}
