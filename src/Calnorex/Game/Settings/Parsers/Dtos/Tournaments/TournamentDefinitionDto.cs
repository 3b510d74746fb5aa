/*
 * One tournament's settings: its integer id, a rankingIds string, and child elements giving the
 * cost to attack and the cost to change opponent.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Tournaments
{
	public class TournamentDefinitionDto
	{
		[XmlAttribute(AttributeName = "id", Type = typeof(int))]
		public int Id { get; set; }

		[XmlAttribute(AttributeName = "rankingIds", Type = typeof(string))]
		public string RankingsIds { get; set; }

		[XmlElement(ElementName = "attackCost")]
		public CostDto AttackCost { get; set; }

		[XmlElement(ElementName = "changeOpponentCost")]
		public CostDto ChangeOpponentCost { get; set; }
	}
}
