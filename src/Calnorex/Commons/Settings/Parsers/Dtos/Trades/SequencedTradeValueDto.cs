/*
 * Binds a sequenced trade value as an ordered list of reward elements, each a full RewardDto.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class SequencedTradeValueDto : TradeValueDto
    {
        [XmlElement(ElementName = "reward", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<RewardDto> Rewards;
    }
}
