/*
 * Converts a reward bonus DTO into a RewardBonusDefinition that carries the hero XP factor.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Combat
{
    public class RewardBonusDefinitionMapper : IMapper<RewardBonusDefinition, RewardBonusDto>
    {
        public RewardBonusDefinition Map(RewardBonusDto dto)
        {
            // A missing DTO yields RewardBonusDefinition.Empty() instead of null.
            if (dto == null)
                return RewardBonusDefinition.Empty();

            return new RewardBonusDefinition(dto.HeroXpFactor);
        }
    }
}
