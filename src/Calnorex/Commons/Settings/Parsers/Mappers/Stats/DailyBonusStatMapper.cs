/*
 * Builds a DailyBonusStatDefinition from the stat's unit, found through GetUnit by name, and a
 * reward for each day, keyed by day number.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Stats;
using log4net;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Stats
{
	public class DailyBonusStatMapper : StatDefinitionMapper, IMapper<DailyBonusStatDefinition, DailyBonusStatDto>
	{
		public DailyBonusStatMapper(ILog log) : base(log)
		{
		}

		public DailyBonusStatDefinition Map(DailyBonusStatDto dto)
		{
			var rewards = new Dictionary<int, ITradeValue>();
			foreach (DayDto day in dto.Days)
			{
				// A repeated day number keeps the last reward.
				rewards[day.Num] = MapReward(day.Reward);
			}
			return new DailyBonusStatDefinition(GetUnit(dto.Name), rewards);
		}
	}
}
