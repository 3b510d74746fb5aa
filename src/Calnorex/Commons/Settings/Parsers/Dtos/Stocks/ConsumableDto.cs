/*
 * Binds a consumable's reward element, read from the tradevalue namespace, so that reward's whole
 * trade-value tree comes with it.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stocks
{
    public class ConsumableDto
    {
	    [XmlElement(ElementName="reward", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
	    public RewardDto Reward { get; set; }
    }
}
