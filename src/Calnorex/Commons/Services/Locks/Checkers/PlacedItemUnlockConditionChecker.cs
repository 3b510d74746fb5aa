using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Services.Grids;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// Counts the placed items of the condition's codes and tags (on its grid, or on every grid
	/// for -1) and compares the count to the quantity, or to the function's value, by the
	/// operator.
	/// </summary>
	public class PlacedItemUnlockConditionChecker : UnlockConditionChecker<PlacedItemUnlockCondition>
	{
		protected IGridService GridService { get; set; }

		protected IFunctionEvaluator FunctionEvaluator { get; set; }

		protected override bool CheckCondition (PlacedItemUnlockCondition condition, IOperationContext context)
		{
			var items = new HashSet<Item> ();
			foreach (IGrid grid in GridService.GetGrids ()) {
				if (condition.GridCode != -1 && grid.GridCode != condition.GridCode) {
					continue;
				}
				foreach (int code in condition.Codes) {
					items.UnionWith (GridService.GetItemsByCode (grid.GridCode, code));
				}
				foreach (string tag in condition.Tags) {
					items.UnionWith (GridService.GetItemsByTag (grid.GridCode, tag));
				}
			}
			int quantity = condition.Function != null ? (int)FunctionEvaluator.Eval (condition.Function, context) : condition.Quantity;
			return condition.Operator.Operate (items.Count, quantity);
		}
	}
}
