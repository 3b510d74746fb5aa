/*
 * Describes one named way to buy something. Its optional cost, reward and lock are each a child
 * element from their own schema namespace.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Commerce
{
	public class BuyMethodDto
	{
		public BuyMethodDto()
		{
		}

		/// <summary>
		/// Name is the only plain attribute; the other members are nested elements.
		/// </summary>
		[XmlAttribute(AttributeName="name", Type=typeof(string))]
		public string Name {
			get;
			set;
		}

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

	}
}
