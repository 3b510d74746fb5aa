/*
 * Binds a stock trade value: an item code, a quantity, a saturation flag, a strategy string and an
 * optional function element, plus the inherited category and lock.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class StockTradeValueDto : TradeValueDto
    {
        public StockTradeValueDto()
        {
            // Quantity starts at 1, so a stock element without a quantity attribute counts as one
            // unit.
            Quantity = 1;
            // Saturation is off unless the XML sets it.
            Saturation = false;
        }

        [XmlAttribute(AttributeName = "code", Type = typeof (int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "quantity", Type = typeof (int))]
        public int Quantity { get; set; }

        [XmlAttribute(AttributeName = "saturation", Type = typeof (bool))]
        public bool Saturation { get; set; }

        /// <summary>
        /// The strategy is kept as a raw string; this binding does not check it.
        /// </summary>
        [XmlAttribute(AttributeName = "strategy", Type = typeof (string))]
        public string Strategy { get; set; }

        [XmlElement(ElementName = "function", Namespace = "http://www.calnorex.com/schema/game/function")]
        public FunctionDto Function { get; set; }
    }
}
