/*
 * Starts an arena fight with the chosen army against an opponent, locally through the arena
 * service and in a message carrying the opponent's user id and the army.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Services.Arena;

namespace Calnorex.Game.Backend.Commands.Impl
{
	public class StartArenaCommand : DeferredCommand
	{
		private IArenaService ArenaService { get; set; }

		[Parameter]
		public ArenaPlayer Opponent { get; set; }

		[Parameter]
		public UserArmy Army { get; set; }

		public override OperationResult Execute()
		{
			ArenaService.StartArena(Opponent, Army);
			return new OperationResult();
		}

		protected override DeferredMessage CreateCustomMessage()
		{
			return new StartArenaMessage(Opponent.UserId, Army);
		}
	}
}
