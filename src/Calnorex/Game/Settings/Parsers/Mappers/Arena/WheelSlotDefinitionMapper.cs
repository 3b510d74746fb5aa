/*
 * Maps a wheel slot DTO to a WheelSlotDefinition that carries its id and chances, with its lock
 * and reward converted by the shared LockMapper and RewardMapper.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Arena;

namespace Calnorex.Game.Settings.Parsers.Mappers.Arena
{
    public class WheelSlotDefinitionMapper : IMapper<WheelSlotDefinition, WheelSlotDefinitionDto>
    {
        public WheelSlotDefinition Map(WheelSlotDefinitionDto dto)
        {
            // Unlike the wheel default mapping, the slot's chances also go to the constructor;
            // Lock and Reward are then set in the initializer.
            WheelSlotDefinition definition = new WheelSlotDefinition(dto.Id, dto.Chances)
            {
                Lock = MapperFactory.Get<LockMapper>().Map(dto.Lock),
                Reward = MapperFactory.Get<RewardMapper>().Map(dto.Reward)
            };
            return definition;
        }
    }
}
