using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// The kind of condition a checker checks.
	/// </summary>
	public interface IConditionTypeAware
	{
		Type ConditionType { get; }
	}

	/// <summary>
	/// Base of the checkers of one kind of condition.
	/// </summary>
	public abstract class UnlockConditionChecker<T> : IUnlockConditionChecker, IConditionTypeAware where T : IUnlockCondition
	{
		public Type ConditionType {
			get { return typeof(T); }
		}

		public bool CheckCondition (IUnlockCondition condition, IOperationContext context)
		{
			return CheckCondition ((T)condition, context);
		}

		protected abstract bool CheckCondition (T condition, IOperationContext context);
	}
}
