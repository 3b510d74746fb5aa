/*
 * Abstract base for trade values that carry several lists of child values: stats, stock, counter,
 * depot and fill-storage. CostDto and RewardDto both inherit these lists and add their own. The
 * lists are public fields, and they stay null when no element of their kind appears.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public abstract class MultipleTradeValueDto : TradeValueDto
    {
        /// <summary>
        /// XmlElement on a list, with no XmlArray wrapper, means repeated stats elements sit
        /// directly under the parent element.
        /// </summary>
        [XmlElement(ElementName = "stats", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<UserStatTradeValueDto> StatsTradeValues;

        [XmlElement(ElementName = "stock", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<StockTradeValueDto> StockTradeValues;

        /// <summary>
        /// Each element name maps to one list, so counter and depot entries never share a list,
        /// whatever order they appear in.
        /// </summary>
        [XmlElement(ElementName = "counter", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<CounterTradeValueDto> CounterTradeValues;

        [XmlElement(ElementName = "depot", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<DepotTradeValueDto> DepotTradeValues;

        [XmlElement(ElementName="fillStorage", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<FillStorageTradeValueDto> FillStorageTradeValues;
    }
}
