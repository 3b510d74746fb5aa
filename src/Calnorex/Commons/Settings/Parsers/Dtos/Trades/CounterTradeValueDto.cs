/*
 * Binds a counter trade value: an integer code, a quantity and an optional function element, plus
 * the inherited category and lock.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class CounterTradeValueDto : TradeValueDto
    {
        public CounterTradeValueDto()
        {
            // Quantity starts at 1, so a counter element without a quantity attribute counts as
            // one.
            Quantity = 1;
        }

        [XmlAttribute(AttributeName = "code", Type = typeof (int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

        [XmlElement(ElementName = "function", Namespace = "http://www.calnorex.com/schema/game/function")]
        public FunctionDto Function { get; set; }
    }
}
