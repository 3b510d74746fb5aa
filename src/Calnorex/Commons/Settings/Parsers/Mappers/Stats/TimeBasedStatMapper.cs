/*
 * Builds a TimeBasedStatDefinition from the unit that GetUnit finds for the stat's name and from
 * its IncrementLapse value, passed unchanged.
 */
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Stats;
using log4net;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Stats
{
	public class TimeBasedStatMapper : StatDefinitionMapper, IMapper<TimeBasedStatDefinition, TimeBasedStatDto>
	{
		public TimeBasedStatMapper(ILog log) : base(log)
		{
		}

		public TimeBasedStatDefinition Map(TimeBasedStatDto dto)
		{
			return new TimeBasedStatDefinition(GetUnit(dto.Name), dto.IncrementLapse);
		}
	}
}
