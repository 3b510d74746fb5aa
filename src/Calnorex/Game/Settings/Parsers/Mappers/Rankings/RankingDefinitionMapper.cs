/*
 * Builds a RankingDefinition from an id and a size, then registers each entry's reward, mapped
 * with RewardMapper, at the starting position given by that entry's From value.
 */
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Settings.Parsers.Dtos.Rankings;
using Calnorex.Game.Models.Rankings.Definitions;

namespace Calnorex.Game.Settings.Parsers.Mappers.Rankings
{
    public class RankingDefinitionMapper : IMapper<RankingDefinition, RankingDefinitionDto>
    {
        public RankingDefinition Map(RankingDefinitionDto dto)
        {
            var result = new RankingDefinition(dto.Id, dto.Size);
          
            if (dto.Entries != null)
            {
                var rewardMapper = MapperFactory.Get<RewardMapper>();
                foreach (var entryDto in dto.Entries)
                {
                    var reward = rewardMapper.Map(entryDto.Reward);
                    result.AddReward(entryDto.From, reward);
                }
            }

            // Adds a null reward starting at Size + 1; for a size of 100 this entry starts at 101,
            // just past the last ranked position.
            result.AddReward(dto.Size + 1, null);

            return result;
        }
    }
}
