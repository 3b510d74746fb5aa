/*
 * Deferred command that asks the arena service for a new opponent, using an operation context
 * built from the given flags. It builds a message carrying the same flags.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.Arena;

namespace Calnorex.Game.Backend.Commands.Impl
{
	public class ChangeArenaOpponentCommand : DeferredCommand
	{
		private IArenaService ArenaService { get; set; }

		[Parameter]
		public OperationFlag[] Flags { get; set; }

		public override OperationResult Execute()
		{
            var context = new BasicOperationContext(Flags);
            ArenaService.ChangeOpponent(context);
			// GetInfo reads the context only after the service has used it.
			return new OperationResult(GetInfo(context));
		}

		protected override DeferredMessage CreateCustomMessage()
		{
			return new ChangeArenaOpponentMessage(Flags);
		}
	}
}
