/*
 * Maps a wheel default DTO to a WheelDefaultDefinition built from its id, with the lock and reward
 * converted by the shared LockMapper and RewardMapper.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Arena;

namespace Calnorex.Game.Settings.Parsers.Mappers.Arena
{
    public class WheelDefaultDefinitionMapper : IMapper<WheelDefaultDefinition, WheelDefaultDefinitionDto>
    {
        public WheelDefaultDefinition Map(WheelDefaultDefinitionDto dto)
        {
            // Lock and Reward are set through the object initializer, after the constructor has
            // run with the id alone.
            WheelDefaultDefinition definition = new WheelDefaultDefinition(dto.Id)
            {
                Lock = MapperFactory.Get<LockMapper>().Map(dto.Lock),
                Reward = MapperFactory.Get<RewardMapper>().Map(dto.Reward)
            };
            return definition;
        }
    }
}
