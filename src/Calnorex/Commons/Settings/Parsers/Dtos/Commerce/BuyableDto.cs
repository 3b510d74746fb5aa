/*
 * Describes a purchasable item: a default cost, reward and lock, plus any number of alternative
 * buyMethod entries that each carry their own cost, reward and lock.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Commerce
{
	public class BuyableDto
	{
		[XmlElement(ElementName = "cost", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
		public CostDto Cost {
			get;
			set;
		}

		[XmlElement(ElementName = "reward", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
		public RewardDto Reward {
			get;
			set;
		}

		[XmlElement(ElementName = "lock", Namespace="http://www.calnorex.com/schema/game/lock")]
		public LockDto Lock {
			get;
			set;
		}

		/// <summary>
		/// Repeated "buyMethod" elements from the commerce namespace fill this list directly, with
		/// no wrapper element.
		/// </summary>
		[XmlElement(ElementName = "buyMethod", Namespace="http://www.calnorex.com/schema/game/commerce")]
		public List<BuyMethodDto> BuyMethod;
	}
}
