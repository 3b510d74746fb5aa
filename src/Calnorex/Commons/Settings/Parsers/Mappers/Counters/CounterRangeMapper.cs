using System.Collections.Generic;
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Counters;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Counters
{
	/// <summary>
	/// Maps a range of counter codes of the counter settings to one counter for each code, from
	/// FromCode to ToCode included, all sharing the range's values and named by their code.
	/// </summary>
	public class CounterRangeMapper : IMapper<List<CounterDefinition>, CounterRangeDto>
	{
		public List<CounterDefinition> Map(CounterRangeDto dto)
		{
			return FromDto(dto);
		}

		public List<CounterDefinition> FromDto(CounterRangeDto dto)
		{
			var counters = new List<CounterDefinition>();
			var operations = CsvHelper.GetLowerStringsSet(dto.ExternalOperations);
			for (int code = dto.FromCode; code <= dto.ToCode; code++)
			{
				counters.Add(new CounterDefinition(code, code.ToString(), dto.InitialValue, dto.MaxLimitCounter, operations));
			}
			return counters;
		}
	}
}
