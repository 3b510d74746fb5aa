/*
 * Binds a place-item trade value: an integer item code and its position, held as a string.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class PlaceItemTradeValueDto : TradeValueDto
    {
        [XmlAttribute(AttributeName = "code", Type = typeof (int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "position", Type = typeof (string))]
        public string Position { get; set; }
    }
}
