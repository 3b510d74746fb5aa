/*
 * Evaluates a free-space unlock condition using the depot capability of the item stored under the
 * "item" key of the operation context. It compares the depot's remaining capacity with the
 * condition's quantity through the condition's relational operator.
 */
using System;

using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.Depots;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Services.Depots;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	public class FreeDepotUnlockConditionChecker : UnlockConditionChecker<FreeDepotUnlockCondition>
	{
		protected IDepotService DepotService { get; set; }
		
		protected override bool CheckCondition(FreeDepotUnlockCondition condition, IOperationContext context)
		{
			IDepot depot = GetDepot(context);
			
			// Free space is capacity minus stored count. For example, capacity 10 holding 7 gives
			// 3, which is passed as the left operand with Quantity on the right.
			int freeCount = depot.TotalCapacity - depot.Content.TotalCount;
			return condition.Operator.Operate(freeCount, condition.Quantity);
		}

		protected IDepot GetDepot(IOperationContext context)
		{
			if(context.ContainsKey("item"))
			{
				Item item = context.Get<Item>("item");
				if(item.HasCapability<IDepot>())
				{
					return item.GetCapability<IDepot>();
				}

				throw new Exception("Item '" + item.Definition.Name + "' (" + item.Code + ") is not a depot");
			}

			throw new Exception("No item found in context");
		}
	}
}
