using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// An item meets it when the id of its state compares to the condition's by the operator; an
	/// item with no states does not.
	/// </summary>
	public class StateUnlockConditionChecker : ItemUnlockConditionChecker<StateUnlockCondition>
	{
		protected override bool CheckItem (StateUnlockCondition condition, Item item, IOperationContext context)
		{
			IStateful stateful = item.GetCapability<IStateful> ();
			return stateful != null && condition.Operator.Operate (stateful.LastKnownState.Id, condition.StateId);
		}
	}
}
