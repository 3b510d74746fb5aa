/*
 * Builds a DailyBonusDefinition by filling its Cost and Reward with the CostMapper and
 * RewardMapper that MapperFactory provides.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Models.DailyBonuses.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.DailyBonuses;

namespace Calnorex.Game.Settings.Parsers.Mappers.DailyBonuses
{
    public class DailyBonusDefinitionMapper : IMapper<DailyBonusDefinition, DailyBonusDefinitionDto>
    {
        public DailyBonusDefinition Map(DailyBonusDefinitionDto dto)
        {
            // The definition starts empty and gets its values through property assignment, not
            // through a constructor.
            DailyBonusDefinition dailyBonusDefinition = new DailyBonusDefinition();
            dailyBonusDefinition.Cost = MapperFactory.Get<CostMapper>().Map(dto.Cost);
            dailyBonusDefinition.Reward = MapperFactory.Get<RewardMapper>().Map(dto.Reward);

            return dailyBonusDefinition;
        }
    }
}
