/*
 * Binds a cost: the five common trade-value lists from MultipleTradeValueDto, plus lists for
 * speed-ups and buyable stock.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class CostDto : MultipleTradeValueDto
    {
        /// <summary>
        /// Each repeated speedUp element adds one entry; the field stays null when there are none.
        /// </summary>
        [XmlElement(ElementName="speedUp", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<SpeedUpTradeValueDto> SpeedUpTradeValues;

        [XmlElement(ElementName="buyableStock", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<BuyableStockTradeValueDto> BuyableStockTradeValues;
    }
}
