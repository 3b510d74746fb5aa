/*
 * Describes a tournament by id and ranking ids, both fixed at construction, with attack and
 * change-opponent costs that are set afterwards as trade values.
 */
namespace Calnorex.Game.Models.Tournaments.Definitions {
	using System.Collections.Generic;
	using Commons.Models.Trades;
	
	public class TournamentDefinition {
		public TournamentDefinition(int id, IList<int> rankingsIds) {
			this.Id = id;
			this.RankingsIds = rankingsIds;
		}
		
		public int Id { get; private set; }
		public IList<int> RankingsIds { get; private set; }
		
		public ITradeValue AttackCost { get; set; }
		public ITradeValue ChangeOpponentCost { get; set; }
	}
}
