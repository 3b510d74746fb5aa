/*
 * Prepares an arena fight against an opponent. Execute runs the set-up with a context carrying
 * Flags and returns what it collected; the message sends only the opponent's user id and the
 * flags.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Services.Arena;

namespace Calnorex.Game.Backend.Commands.Impl
{
	public class SetUpArenaCommand : DeferredCommand
	{
		private IArenaService ArenaService { get; set; }

		[Parameter]
		public ArenaPlayer Opponent { get; set; }

		[Parameter]
		public OperationFlag[] Flags { get; set; }

		public override OperationResult Execute()
		{
			var context = new BasicOperationContext(Flags);
			ArenaService.SetUpArena(Opponent, context);
			return new OperationResult(GetInfo(context));
		}

		protected override DeferredMessage CreateCustomMessage()
		{
			// Opponent must be non-null, because only its UserId is read.
			return new SetUpArenaMessage(Opponent.UserId, Flags);
		}
	}
}
