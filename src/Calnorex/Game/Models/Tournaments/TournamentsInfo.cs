/*
 * Immutable snapshot of the current tournament and ranking ids, the previous ones as nullable ids,
 * the end time and the season number, all set once by the constructor.
 */
namespace Calnorex.Game.Models.Tournaments {
	using System;
	
	public class TournamentsInfo {
		public TournamentsInfo(int tournamentId, int rankingId, int? previousTournamentId, int? previousRankingId, DateTime end, int season) {
			this.TournamentId = tournamentId;
			this.RankingId = rankingId;
			this.PreviousTournamentId = previousTournamentId;
			this.PreviousRankingId = previousRankingId;
			this.End = end;
			this.Season = season;
		}
		
		public int TournamentId { get; private set; }
		public int RankingId { get; private set; }
		
		public int? PreviousTournamentId { get; private set; }
		public int? PreviousRankingId { get; private set; }
		
		public DateTime End { get; private set; }
		public int Season { get; private set; }
	}
}
