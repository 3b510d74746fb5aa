/*
 * Builds a ChestConstraint by adding one mapped resource constraint per entry of the DTO's
 * resource list, using ResourceConstraintMapper from MapperFactory; the continent and sea route
 * mappers call it for their chest settings.
 */
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Maps;
using UnityEngine;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Maps
{
    public class ChestConstraintMapper : IMapper<ChestConstraint, ChestConstraintDto>
    {
        public ChestConstraint Map(ChestConstraintDto dto)
        {
            // A missing chest section maps to null rather than to an empty constraint, so callers
            // get null back.
            if (dto == null)
                return null;

            var result = new ChestConstraint();

            var resourceConstraintMapper = MapperFactory.Get<ResourceConstraintMapper>();
            foreach (var constraintDto in dto.ResourcesConstraints)
                result.AddResource(resourceConstraintMapper.Map(constraintDto));

            return result;
        }
    }
}
