using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Game.Models.Arena;

namespace Calnorex.Game.Facades.Arena
{
	/// <summary>
	/// A change of the arena opponent held back until what it lacks is got: Execute tries it again
	/// with the flags given (paying the bribe), NotExecute tells the callback it failed.
	/// </summary>
	public class ChangeOpponentPostponementCommandDelegate : AbstractPostponementCommandDelegate
	{
		private readonly Action<OperationFlag[], Action<bool>> retry;
		private readonly OperationFlag[] flags;
		private readonly Action<bool> callback;

		public ChangeOpponentPostponementCommandDelegate (Action<OperationFlag[], Action<bool>> retry, OperationFlag[] flags, Action<bool> callback)
		{
			this.retry = retry;
			this.flags = flags;
			this.callback = callback;
		}

		public override void Execute ()
		{
			retry (flags, callback);
		}

		public override void NotExecute ()
		{
			if (callback != null) {
				callback (false);
			}
		}
	}

	/// <summary>
	/// The set up of an arena fight against an opponent, held back likewise.
	/// </summary>
	public class SetUpArenaPostponementCommandDelegate : ChangeOpponentPostponementCommandDelegate
	{
		public SetUpArenaPostponementCommandDelegate (Action<ArenaPlayer, OperationFlag[], Action<bool>> retry, ArenaPlayer opponent, OperationFlag[] flags, Action<bool> callback)
			: base ((retryFlags, retryCallback) => retry (opponent, retryFlags, retryCallback), flags, callback)
		{
		}
	}
}
