/*
 * Evaluates one IUnlockCondition within an operation context, answering true or false.
 */
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	public interface IUnlockConditionChecker
	{
		bool CheckCondition (IUnlockCondition condition, IOperationContext context);
	}
}
