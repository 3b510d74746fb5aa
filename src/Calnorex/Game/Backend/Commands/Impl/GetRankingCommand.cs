using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Utils.Json;
using Calnorex.Game.Backend.Messages.Impl;

namespace Calnorex.Game.Backend.Commands.Impl
{
	public class GetRankingCommand : OnlineCommand
	{
		/// <summary>
		/// The tournament to read, or null for the current one.
		/// </summary>
		[Parameter]
		public int? TournamentId { get; set; }

		[Parameter]
		public int PreviousSeasons { get; set; }

		protected override OnlineMessage CreateCustomMessage()
		{
			return new GetRankingMessage(TournamentId, PreviousSeasons);
		}

		/// <summary>
		/// Callers read the ranking under the "ranking" key; it is left out when the answer has no
		/// data.
		/// </summary>
		protected override OperationResult ProcessResponse(JSONValue response)
		{
			JSONObject data = response.Obj.GetObject("data");

			Dictionary<string, object> result = new Dictionary<string, object>();
			if (data != null)
			{
				result["ranking"] = JSONHelper.MapRanking(data);
			}
			return new OperationResult(result);
		}
	}
}
