/*
 * Binds a depot trade value: an integer code, a quantity, an optional function, and a target
 * storage type and item code, plus the inherited category and lock.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class DepotTradeValueDto : TradeValueDto
    {
        public DepotTradeValueDto()
        {
            // Quantity starts at 1 when the attribute is absent, unlike
            // DepotCapacityTradeValueDto, which has no such default.
            Quantity = 1;
        }

        [XmlAttribute(AttributeName = "code", Type = typeof (int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "quantity", Type = typeof (int))]
        public int Quantity { get; set; }

        [XmlElement(ElementName = "function", Namespace = "http://www.calnorex.com/schema/game/function")]
        public FunctionDto Function { get; set; }

        /// <summary>
        /// Read from the targetStorageType attribute, despite the property name.
        /// </summary>
        [XmlAttribute(AttributeName="targetStorageType", Type = typeof(string))]
        public string DepotItemScope { get; set; }

        /// <summary>
        /// Read from targetItemCode; as an int? it stays null when the attribute is missing, so 0
        /// is not used as a default item code.
        /// </summary>
        [XmlAttribute(AttributeName="targetItemCode",Type = typeof(int?))]
        public int? DepotItemCode { get; set; }
    }
}
