/*
 * One reward tier of a ranking: an integer from attribute and a reward element in the trade value
 * namespace.
 */
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Game.Settings.Parsers.Dtos.Rankings
{
	public class RankingEntryDto
	{
		public RankingEntryDto()
		{
		}

		[XmlAttribute(AttributeName="from", Type=typeof(int))]
		public int From{ get; set; }

		[XmlElement(ElementName="reward", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
		public RewardDto Reward{ get; set; }
	}
}
