using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Utils.Json;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Services.Units;

namespace Calnorex.Game.Backend.Commands.Impl
{
	public class GetArenaOpponentCommand : OnlineCommand
	{
		private IUnitService UnitService { get; set; }

		/// <summary>
		/// The user to fight again, or null for the opponent the server picks.
		/// </summary>
		[Parameter]
		public long? UserId { get; set; }

		protected override OnlineMessage CreateCustomMessage()
		{
			return new GetArenaOpponentMessage(UserId);
		}

		/// <summary>
		/// Callers read the opponent under the "opponent" key; it is null when the server found
		/// none.
		/// </summary>
		protected override OperationResult ProcessResponse(JSONValue response)
		{
			JSONObject data = response.Obj.GetObject("data");
			JSONObject opponent = data == null ? null : data.GetObject("opponentDto");

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["opponent"] = opponent == null ? null : JSONHelper.MapArenaPlayer(opponent, UnitService.GetEnemyCustomization);
			return new OperationResult(result);
		}
	}
}
