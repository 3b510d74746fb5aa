using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Commands.Delegate;

namespace Calnorex.Game.Facades.Commands
{
	/// <summary>
	/// A purchase of the item of a code held back until what it lacks is got: Execute tries it
	/// again with the flags given (paying the bribe), NotExecute tells the callback it failed.
	/// </summary>
	public class BuyPostponementCommandDelegate : AbstractPostponementCommandDelegate
	{
		private readonly Action<int, OperationFlag[], Action<bool>> retry;
		private readonly int code;
		private readonly OperationFlag[] flags;
		private readonly Action<bool> callback;

		public BuyPostponementCommandDelegate (Action<int, OperationFlag[], Action<bool>> retry, int code, OperationFlag[] flags, Action<bool> callback)
		{
			this.retry = retry;
			this.code = code;
			this.flags = flags;
			this.callback = callback;
		}

		public override void Execute ()
		{
			retry (code, flags, callback);
		}

		public override void NotExecute ()
		{
			if (callback != null) {
				callback (false);
			}
		}
	}

	public class BuySpellPostponementCommandDelegate : BuyPostponementCommandDelegate
	{
		public BuySpellPostponementCommandDelegate (Action<int, OperationFlag[], Action<bool>> retry, int code, OperationFlag[] flags, Action<bool> callback)
			: base (retry, code, flags, callback)
		{
		}
	}

	public class BuyUnitPostponementCommandDelegate : BuyPostponementCommandDelegate
	{
		public BuyUnitPostponementCommandDelegate (Action<int, OperationFlag[], Action<bool>> retry, int code, OperationFlag[] flags, Action<bool> callback)
			: base (retry, code, flags, callback)
		{
		}
	}

	public class BuyEquipmentPostponementCommandDelegate : BuyPostponementCommandDelegate
	{
		public BuyEquipmentPostponementCommandDelegate (Action<int, OperationFlag[], Action<bool>> retry, int code, OperationFlag[] flags, Action<bool> callback)
			: base (retry, code, flags, callback)
		{
		}
	}

	public class BuyRuneSlotPostponementCommandDelegate : BuyPostponementCommandDelegate
	{
		public BuyRuneSlotPostponementCommandDelegate (Action<int, OperationFlag[], Action<bool>> retry, int code, OperationFlag[] flags, Action<bool> callback)
			: base (retry, code, flags, callback)
		{
		}
	}

	/// <summary>
	/// A summon ball bought by a buy method, held back likewise; its callback also takes the
	/// codes summoned (none when it failed).
	/// </summary>
	public class BuySummonBallPostponementCommandDelegate : AbstractPostponementCommandDelegate
	{
		private readonly Action<int, string, OperationFlag[], Action<bool, IList<int>>> retry;
		private readonly int code;
		private readonly string buyMethodName;
		private readonly OperationFlag[] flags;
		private readonly Action<bool, IList<int>> callback;

		public BuySummonBallPostponementCommandDelegate (Action<int, string, OperationFlag[], Action<bool, IList<int>>> retry, int code, string buyMethodName,
			OperationFlag[] flags, Action<bool, IList<int>> callback)
		{
			this.retry = retry;
			this.code = code;
			this.buyMethodName = buyMethodName;
			this.flags = flags;
			this.callback = callback;
		}

		public override void Execute ()
		{
			retry (code, buyMethodName, flags, callback);
		}

		public override void NotExecute ()
		{
			if (callback != null) {
				callback (false, new List<int> ());
			}
		}
	}

	/// <summary>
	/// A mission's set up held back until what it costs is got; given up, nothing is set up.
	/// </summary>
	public class SetupMissionPostponementCommandDelegate : AbstractPostponementCommandDelegate
	{
		public delegate void Delegation (int missionCode, params OperationFlag[] flags);

		private readonly Delegation delegation;
		private readonly int missionCode;
		private readonly OperationFlag[] flags;

		public SetupMissionPostponementCommandDelegate (Delegation delegation, int missionCode, params OperationFlag[] flags)
		{
			this.delegation = delegation;
			this.missionCode = missionCode;
			this.flags = flags;
		}

		public override void Execute ()
		{
			delegation (missionCode, flags);
		}

		public override void NotExecute ()
		{
		}
	}
}
