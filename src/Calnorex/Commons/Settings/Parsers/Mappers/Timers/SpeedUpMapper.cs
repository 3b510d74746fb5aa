/*
 * Builds a SpeedUpDefinition from a speed up DTO, adding one entry for each listed entry, with its
 * from value, its value and its mapped cost.
 */
using Calnorex.Commons.Models.Timers.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Timers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using log4net;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Timers
{
	public class SpeedUpMapper : IMapper<SpeedUpDefinition, SpeedUpDto>
	{
		private readonly ILog log;

		public SpeedUpMapper(ILog log)
		{
			this.log = log;
		}

		public SpeedUpDefinition Map(SpeedUpDto dto)
		{
			var definition = new SpeedUpDefinition(dto.Code);
			// No entries is not an error: a warning is logged and the empty definition is still
			// returned.
			if (dto.Entries == null || dto.Entries.Count == 0)
			{
				log.WarnFormat("Speed up {0} has no entries", dto.Code);
				return definition;
			}
			var costMapper = MapperFactory.Get<CostMapper>();
			foreach (SpeedUpEntryDto entry in dto.Entries)
			{
				definition.AddEntry(entry.From, entry.Value, costMapper.Map(entry.Cost));
			}
			return definition;
		}
	}
}
