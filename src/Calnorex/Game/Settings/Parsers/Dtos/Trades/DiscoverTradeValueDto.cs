/*
 * Trade value extending TradeValueDto with a codes string and a zone type read from the type
 * attribute.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Trades
{
    public class DiscoverTradeValueDto : TradeValueDto
    {
        [XmlAttribute(AttributeName = "codes", Type = typeof(string))]
        public string Codes { get; set; }

        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string ZoneType { get; set; }
    }
}
