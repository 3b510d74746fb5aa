/*
 * Turns a LeaveTradeValueDto read from settings into a LeaveTradeValue by parsing its CSV code
 * list into integers and its zone text into a ZoneType.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Trades;
using Calnorex.Game.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Game.Settings.Parsers.Mappers.Trades {
	/// <summary>
	/// Mapper de LeaveTradeValue.
	/// </summary>
	public class LeaveTradeValueMapper : TradeValueMapper<LeaveTradeValueDto> {
		/// <summary>
		/// Constructor
		/// </summary>
		public LeaveTradeValueMapper() { }

		/// <summary>
		/// <see cref="TradeValueMapper{TTradeValueDto}.Map"/>
		/// </summary>
		protected override TradeValue Map(LeaveTradeValueDto dto) {
			int[] codes = CsvHelper.GetIntegers(dto.Codes);

			// Parsing ignores case, so any casing of a ZoneType member name is accepted; a null
			// value or an unknown name makes Enum.Parse throw, which stops the mapping.
			ZoneType zoneType = (ZoneType)System.Enum.Parse(typeof(ZoneType), dto.ZoneType, true);

			return new LeaveTradeValue(codes, zoneType);
		}
	}
}
