using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// Met when the lock it names was opened early.
	/// </summary>
	public class EarlyUnlockConditionChecker : UnlockConditionChecker<EarlyUnlockCondition>
	{
		protected ILockService LockService { get; set; }

		protected override bool CheckCondition (EarlyUnlockCondition condition, IOperationContext context)
		{
			return LockService.HasEarlyUnlock (condition.LockId);
		}
	}
}
