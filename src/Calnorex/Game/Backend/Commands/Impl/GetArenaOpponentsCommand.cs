/*
 * Sends a GetArenaOpponentsMessage and turns the JSON reply into a list of ArenaPlayer objects,
 * returned under the "opponents" key of an OperationResult. UnitService supplies the enemy
 * customization lookup used to map each entry.
 */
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
	public class GetArenaOpponentsCommand : OnlineCommand
	{
		private IUnitService UnitService { get; set; }

		#region implemented abstract members of OnlineCommand

		protected override OnlineMessage CreateCustomMessage ()
		{
			return new GetArenaOpponentsMessage();
		}

		protected override OperationResult ProcessResponse (JSONValue response)
		{
			List<ArenaPlayer> opponents = new List<ArenaPlayer>();
			JSONObject responseObject = response.Obj.GetObject("data");
			
			// When the reply has no "data" object, the result still carries an "opponents" entry,
			// holding an empty list.
			if (responseObject != null)
			{
				JSONArray arenaOpponents = responseObject.GetArray("opponentsDto");
				
				foreach (JSONValue opponent in arenaOpponents)
				{
					ArenaPlayer player = JSONHelper.MapArenaPlayer(opponent.Obj, UnitService.GetEnemyCustomization);
					opponents.Add(player);
				}
			}

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["opponents"] = opponents;
			return new OperationResult(result);
		}

		#endregion
	}
}
