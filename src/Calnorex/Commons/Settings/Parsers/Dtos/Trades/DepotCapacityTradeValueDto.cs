/*
 * Binds a depot-capacity trade value: a quantity, an optional function, and a target storage type
 * and item code.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;
namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class DepotCapacityTradeValueDto : TradeValueDto
    {
        /// <summary>
        /// There is no constructor here, so a missing quantity leaves 0, not 1 as in
        /// DepotTradeValueDto.
        /// </summary>
        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

	    [XmlElement(ElementName="function", Namespace="http://www.calnorex.com/schema/game/function")]
        public FunctionDto Function { get; set; }

        /// <summary>
        /// The attribute names differ from the property names: targetStorageType becomes
        /// DepotItemScope and targetItemCode becomes DepotItemCode.
        /// </summary>
        [XmlAttribute(AttributeName="targetStorageType", Type = typeof(string))]
        public string DepotItemScope { get; set; }

        /// <summary>
        /// Nullable, so a missing targetItemCode stays null instead of 0.
        /// </summary>
        [XmlAttribute(AttributeName="targetItemCode",Type = typeof(int?))]
        public int? DepotItemCode { get; set; }
    }
}
