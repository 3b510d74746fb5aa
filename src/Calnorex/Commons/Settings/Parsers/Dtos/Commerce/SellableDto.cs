/*
 * Holds the reward and cost for selling. It uses the same tradevalue elements as BuyableDto but
 * has no lock or buy methods.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Commerce
{
	public class SellableDto
	{
		[XmlElement(ElementName = "reward", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
		public RewardDto Reward {
			get;
			set;
		}

		[XmlElement(ElementName = "cost", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
		public CostDto Cost {
			get;
			set;
		}
	}
}
