/*
 * One daily bonus entry made of a cost and a reward. Each is read from a nested element in the
 * trade value schema namespace.
 */
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Game.Settings.Parsers.Dtos.DailyBonuses
{
	public class DailyBonusDefinitionDto
	{
		[XmlElement(Namespace="http://www.calnorex.com/schema/game/tradevalue", ElementName="cost")]
		public CostDto Cost{ get; set; }
		
		[XmlElement(Namespace="http://www.calnorex.com/schema/game/tradevalue", ElementName="reward")]
		public RewardDto Reward{ get; set; }
		
		public DailyBonusDefinitionDto()
		{
		}


	}
}
