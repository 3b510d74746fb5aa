using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Services.Counters;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// Adds up the counters of the condition's codes and compares the sum to the quantity, or to
	/// the function's value, by the operator.
	/// </summary>
	public class CounterUnlockConditionChecker : UnlockConditionChecker<CounterUnlockCondition>
	{
		protected ICounterService CounterService { get; set; }

		protected IFunctionEvaluator FunctionEvaluator { get; set; }

		protected override bool CheckCondition (CounterUnlockCondition condition, IOperationContext context)
		{
			int sum = 0;
			foreach (int code in condition.Codes) {
				sum += CounterService.GetValue (code);
			}
			int quantity = condition.Function != null ? (int)FunctionEvaluator.Eval (condition.Function, context) : condition.Quantity;
			return condition.Operator.Operate (sum, quantity);
		}
	}
}
