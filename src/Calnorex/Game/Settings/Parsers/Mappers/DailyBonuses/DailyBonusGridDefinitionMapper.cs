/*
 * Builds a DailyBonusGridDefinition by mapping each daily bonus entry with
 * DailyBonusDefinitionMapper, in DTO order. The resulting list is paired with the grid's Id.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.DailyBonuses.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.DailyBonuses;

namespace Calnorex.Game.Settings.Parsers.Mappers.DailyBonuses
{
    public class DailyBonusGridDefinitionMapper : IMapper<DailyBonusGridDefinition, DailyBonusGridDefinitionDto>
    {
        public DailyBonusGridDefinition Map(DailyBonusGridDefinitionDto dto)
        {
            var dailyBonusDefinitions = new List<DailyBonusDefinition>();
            // The mapper is fetched once and reused for every entry.
            var dailyBonusMapper = MapperFactory.Get<DailyBonusDefinitionMapper>();
            // DailyBonuses must not be null. An empty collection gives a grid with no bonuses.
            foreach (var dailyBonus in dto.DailyBonuses)
            {
                dailyBonusDefinitions.Add(dailyBonusMapper.Map(dailyBonus));
            }

            return new DailyBonusGridDefinition(dto.Id, dailyBonusDefinitions);
        }
    }
}
