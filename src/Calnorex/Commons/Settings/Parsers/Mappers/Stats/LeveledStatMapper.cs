/*
 * Builds a LeveledStatDefinition from the stat's unit, found through GetUnit by name. It adds the
 * levels in their listed order, each with its required value and reward, and passes the
 * LastLevelLoop flag as given.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Stats;
using log4net;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Stats
{
	public class LeveledStatMapper : StatDefinitionMapper, IMapper<LeveledStatDefinition, LeveledStatDto>
	{
		public LeveledStatMapper(ILog log) : base(log)
		{
		}

		public LeveledStatDefinition Map(LeveledStatDto dto)
		{
			var levels = new List<LevelDefinition>();
			foreach (LevelDto level in dto.Levels)
			{
				levels.Add(new LevelDefinition(level.Num, level.RequiredValue, MapReward(level.Reward)));
			}
			return new LeveledStatDefinition(GetUnit(dto.Name), levels, dto.LastLevelLoop);
		}
	}
}
