/*
 * Extends RewardMapper so that a reward also carries the game's own trade values. After the base
 * list is built, discover, leave and random unit trade values are appended, each through its own
 * mapper from MapperFactory.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Settings.Parsers.Dtos.Trades;
using Calnorex.Game.Models.Trades;

namespace Calnorex.Game.Settings.Parsers.Mappers.Trades
{
    public class GameRewardMapper : RewardMapper
    {
        protected override List<ITradeValue> MapTradeValues(RewardDto dto)
        {
            // The base list is extended in place, so base values come first, followed by discover,
            // leave and random unit values in that order; each of these sections is optional and
            // is skipped when null.
            var tradeValues = base.MapTradeValues(dto);
            if (dto.DiscoverTradeValues != null)
            {
                var discoverTradeValueMapper = MapperFactory.Get<DiscoverTradeValueMapper>();
                foreach(var discoverTradeValueDto in dto.DiscoverTradeValues)
                    tradeValues.Add(discoverTradeValueMapper.Map(discoverTradeValueDto));
            }
            if (dto.LeaveTradeValues != null)
            {
                var leaveTradeValueMapper = MapperFactory.Get<LeaveTradeValueMapper>();
                foreach(var leaveTradeValueDto in dto.LeaveTradeValues)
                    tradeValues.Add(leaveTradeValueMapper.Map(leaveTradeValueDto));
            }
            if (dto.RandomUnitTradeValues != null)
            {
                var randomUnitTradeValueMapper = MapperFactory.Get<RandomUnitTradeValueMapper>();
                foreach (var randomUnitTradeValueDto in dto.RandomUnitTradeValues)
                    tradeValues.Add(randomUnitTradeValueMapper.Map(randomUnitTradeValueDto));
            }
            return tradeValues;
        }
    }
}
