using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Items;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// Base of the checkers of conditions on items: the items are those of the condition's codes
	/// and tags in its grid or the rack, or, when it names none, the item acted on (the
	/// context's "item"). The condition holds when its quantification of the items' results does.
	/// </summary>
	public abstract class ItemUnlockConditionChecker<T> : UnlockConditionChecker<T> where T : ItemUnlockCondition
	{
		protected IGridService GridService { get; set; }

		protected IItemService RackService { get; set; }

		protected IFunctionEvaluator FunctionEvaluator { get; set; }

		protected override bool CheckCondition (T condition, IOperationContext context)
		{
			var results = new List<bool> ();
			foreach (Item item in GetItems (condition, context)) {
				results.Add (CheckItem (condition, item, context));
			}
			return condition.Quantification.Holds (results);
		}

		protected abstract bool CheckItem (T condition, Item item, IOperationContext context);

		protected IEnumerable<Item> GetItems (T condition, IOperationContext context)
		{
			var items = new List<Item> ();
			if (condition.TargetsOwnItem) {
				Item item = context.Get<Item> ("item");
				if (item != null) {
					items.Add (item);
				}
				return items;
			}
			bool rack = condition.Scope == ItemScope.Rack;
			foreach (int code in condition.ItemCodes) {
				items.AddRange (rack ? RackService.GetItemsByCode (code) : GridService.GetItemsByCode (condition.GridCode, code));
			}
			foreach (string tag in condition.Tags) {
				foreach (Item item in rack ? RackService.GetItemsByTag (tag) : GridService.GetItemsByTag (condition.GridCode, tag)) {
					if (!items.Contains (item)) {
						items.Add (item);
					}
				}
			}
			return items;
		}

		/// <summary>
		/// The function's value when the condition has one, else its quantity.
		/// </summary>
		protected int GetQuantity (int quantity, IFunction<double, double> function, IOperationContext context)
		{
			return function != null ? (int)FunctionEvaluator.Eval (function, context) : quantity;
		}
	}
}
