/*
 * Turns a RandomUnitTradeValueDto into a RandomUnitTradeValue by parsing three CSV fields:
 * rarities resolved by id, integer weights, and a set of tag strings.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Trades;
using Calnorex.Game.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Game.Settings.Parsers.Mappers.Trades {
	/// <summary>
	/// Mapper de RandomUnitTradeValue.
	/// </summary>
	public class RandomUnitTradeValueMapper : TradeValueMapper<RandomUnitTradeValueDto> {
		/// <summary>
		/// Constructor
		/// </summary>
		public RandomUnitTradeValueMapper() { }

		/// <summary>
		/// <see cref="TradeValueMapper{TTradeValueDto}.Map"/>
		/// </summary>
		protected override TradeValue Map(RandomUnitTradeValueDto dto) {
			// Each CSV entry is looked up through RarityCategory.GetById, so the array holds
			// whatever that lookup returns for each id, in CSV order.
			RarityCategory[] rarities = CsvHelper.Split<RarityCategory>(dto.Rarities, RarityCategory.GetById);
			int[] weights = CsvHelper.GetIntegers(dto.Weights);
			// Tags go into a HashSet, so a tag repeated in the CSV is kept only once.
			HashSet<string> tags = CsvHelper.GetLowerStringsSet(dto.Tags);

			return new RandomUnitTradeValue(rarities, weights, tags);
		}
	}
}
