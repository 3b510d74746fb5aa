/*
 * Binds a local counter change: the counter's name, an integer amount and an operation string.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class StateCounterTradeValueDto : TradeValueDto
    {
        [XmlAttribute(AttributeName = "counterName", Type = typeof (string))]
        public string CounterName { get; set; }

        /// <summary>
        /// The property is named Quantity, but its value comes from the value attribute, not from
        /// one named quantity.
        /// </summary>
        [XmlAttribute(AttributeName = "value", Type = typeof (int))]
        public int Quantity { get; set; }

        [XmlAttribute(AttributeName = "operation", Type = typeof (string))]
        public string Operation { get; set; }
    }
}
