/*
 * Binds a probability trade value as a list of event elements, each a full reward with its own
 * probability value.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class ProbabilityTradeValueDto : TradeValueDto
    {
        [XmlElement(ElementName = "event", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<ProbabilityEventDto> Events;
    }
}
