/*
 * Binds a buyable-stock trade value: an integer code, a quantity and an optional function element,
 * plus the category and lock shared by every trade value.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class BuyableStockTradeValueDto : TradeValueDto
    {
        public BuyableStockTradeValueDto()
        {
            // Quantity starts at 1, so a buyable stock without a quantity attribute counts as one.
            Quantity = 1;
        }

        [XmlAttribute(AttributeName = "code", Type = typeof (int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "quantity", Type = typeof (int))]
        public int Quantity { get; set; }

        [XmlElement(ElementName = "function", Namespace = "http://www.calnorex.com/schema/game/function")]
        public FunctionDto Function { get; set; }
    }
}
