using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// Compares the function's value, its variable read from the game (territories conquered,
	/// a building's level, ...), with the quantity by the operator.
	/// </summary>
	public class FunctionUnlockConditionChecker : UnlockConditionChecker<FunctionUnlockCondition>
	{
		protected IFunctionEvaluator FunctionEvaluator { get; set; }

		protected override bool CheckCondition (FunctionUnlockCondition condition, IOperationContext context)
		{
			return condition.Operator.Operate ((int)FunctionEvaluator.Eval (condition.Function, context), condition.Quantity);
		}
	}
}
