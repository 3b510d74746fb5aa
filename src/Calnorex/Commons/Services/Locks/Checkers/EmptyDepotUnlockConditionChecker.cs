/*
 * Tests an EmptyDepotUnlockCondition by taking the item stored under "item" in the operation
 * context and checking whether its IDepot content totals zero. GetDepot throws when the context
 * has no item or the item lacks the depot capability, so those cases raise an exception rather
 * than returning false.
 */
using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.Depots;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Commons.Services.Locks.Checkers
{
    public class EmptyDepotUnlockConditionChecker :
        UnlockConditionChecker<EmptyDepotUnlockCondition>
    {
        public EmptyDepotUnlockConditionChecker() { }

        protected override bool CheckCondition(EmptyDepotUnlockCondition condition, IOperationContext context)
        {
            IDepot depot = GetDepot(context);
            return depot.Content.TotalCount == 0;
        }

        protected IDepot GetDepot(IOperationContext context) {
            if(context.ContainsKey("item"))
            {
                var item = context.Get<Models.Items.Item>("item");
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
