using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// An item meets it when its state counter compares to the quantity by the operator; an
	/// item with no states does not.
	/// </summary>
	public class StateCounterUnlockConditionChecker : ItemUnlockConditionChecker<StateCounterUnlockCondition>
	{
		protected override bool CheckItem (StateCounterUnlockCondition condition, Item item, IOperationContext context)
		{
			IStateful stateful = item.GetCapability<IStateful> ();
			return stateful != null && condition.Operator.Operate (stateful.Counters.GetValue (condition.Counter), GetQuantity (condition.Quantity, condition.Function, context));
		}
	}
}
