/*
 * Builds a CounterDefinition from a counter DTO. Map and FromDto give the same result, and the
 * external operations text becomes a set through CsvHelper.GetLowerStringsSet.
 */
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Counters;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Counters
{
	/// <summary>
	/// Maps a counter entry of the counter settings.
	/// </summary>
	public class CounterDefinitionMapper : IMapper<CounterDefinition, CounterDefinitionDto>
	{
		public CounterDefinition Map(CounterDefinitionDto dto)
		{
			return FromDto(dto);
		}

		public CounterDefinition FromDto(CounterDefinitionDto dto)
		{
			return new CounterDefinition(dto.Code, dto.Name, dto.InitialValue, dto.MaxLimitCounter, CsvHelper.GetLowerStringsSet(dto.ExternalOperations));
		}
	}
}
