using System.Collections.Generic;
using Calnorex.Commons.Models.Gaming.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Gaming;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Gaming
{
	/// <summary>
	/// Maps a leaderboard with its id on each network.
	/// </summary>
	public class LeaderboardDefinitionMapper : IMapper<LeaderboardDefinition, LeaderboardDefinitionDto>
	{
		/// <summary>
		/// The leaderboards need nothing of the load's context.
		/// </summary>
		public LeaderboardDefinitionMapper (ParserContext context)
		{
		}

		public LeaderboardDefinition Map (LeaderboardDefinitionDto dto)
		{
			var ids = new Dictionary<string, string> ();
			if (dto.Ids != null) {
				foreach (IdDefinitionDto id in dto.Ids) {
					ids[id.Network] = id.Value;
				}
			}
			return new LeaderboardDefinition (dto.Name, ids);
		}
	}
}
