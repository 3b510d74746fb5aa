/*
 * Maps a discover trade DTO to a DiscoverTradeValue, parsing its codes into integers and its zone
 * type text into a ZoneType.
 */
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Settings.Parsers.Dtos.Trades;
using Calnorex.Game.Models.Trades;
using Calnorex.Game.Models.Maps;

namespace Calnorex.Game.Settings.Parsers.Mappers.Trades
{
    public class DiscoverTradeValueMapper : TradeValueMapper<DiscoverTradeValueDto>
    {
        protected override TradeValue Map(DiscoverTradeValueDto dto)
        {
            var codes = Calnorex.Commons.Utils.Csv.CsvHelper.GetIntegers(dto.Codes);
            // Enum.Parse with ignoreCase set to true accepts any casing of a member name and
            // throws on unknown or null text.
            var zoneType = (ZoneType)System.Enum.Parse(typeof(ZoneType), dto.ZoneType, true);
            return new DiscoverTradeValue(codes, zoneType);
        }
    }
}
