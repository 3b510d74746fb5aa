/*
 * Builds CounterSettings from a counter configuration DTO and stores them in the parser context.
 * Single counter definitions and definitions expanded from ranges are merged into one dictionary
 * keyed by counter code.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Settings.Counters;
using Calnorex.Commons.Settings.Parsers.Dtos.Counters;
using Calnorex.Commons.Settings.Parsers.Mappers.Counters;

namespace Calnorex.Commons.Settings.Parsers
{
	public class CounterSettingsParser : BaseSettingsParser<CounterConfigDto> 
	{
		public CounterSettingsParser(string path) : base(path) {

		}

		protected override IEnumerator Map(CounterConfigDto config, ParserContext context) 
		{
			Dictionary<int, CounterDefinition> counters = new Dictionary<int, CounterDefinition>();

			var counterDefinitionMapper = new CounterDefinitionMapper();
			foreach (CounterDefinitionDto counterDto in config.CountersGroup.Counters) {
				CounterDefinition counter = counterDefinitionMapper.FromDto(counterDto);
				// Indexer assignment lets a duplicate code keep the last definition instead of
				// throwing.
				counters[counter.Code] = counter;
			}
			yield return null;

			var rangeMapper = new CounterRangeMapper();
			// Ranges are applied after single counters, so a range that covers an existing code
			// replaces that definition.
			foreach (CounterRangeDto rangeDto in config.CountersGroup.CountersRanges) {
				List<CounterDefinition> list = rangeMapper.FromDto(rangeDto);
				foreach (CounterDefinition counter in list) {
					counters[counter.Code] = counter;
				}
				// Yields once per range, so a long range list is spread across steps.
				yield return null;
			}

			// Settings are built only after every counter and range is merged. CreateSettings is
			// virtual, so a subclass can wrap the dictionary in another ISettings.
			context.Settings = CreateSettings(counters);
			yield return null;
		}

		protected virtual ISettings CreateSettings(Dictionary<int, CounterDefinition> counters)
		{
			return new CounterSettings(counters);
		}

	}
}
