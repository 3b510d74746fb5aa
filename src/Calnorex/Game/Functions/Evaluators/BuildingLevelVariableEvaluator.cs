/*
 * Resolves variables of the form "GC:BUILDING_LEVEL:<tag>" to the highest level among stateful
 * items that carry that tag, and returns null for any other variable.
 */
using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Services.Items;

namespace Calnorex.Game.Functions.Evaluators
{
    public class BuildingLevelVariableEvaluator : IVariableEvaluator
    {
        protected const string Prefix = "GC:BUILDING_LEVEL:";

        private IItemService ItemService
        {
            get;
            set;
        }

        public double? Eval(string variable, IOperationContext context)
        {
            if (variable.StartsWith(Prefix))
            {
                var tag = variable.Substring(Prefix.Length);

                var items = ItemService.GetItemsByTag(tag);
                var highestLevel = 0;
                foreach (var item in items)
                {
                    if (item.HasCapability<IStateful>())
                    {
                        var stateful = item.GetCapability<IStateful>();
                        // The stored "level" counter is reported plus one, so a stored 0 reads as
                        // level 1. With no stateful tagged items the result stays 0.
                        var value = stateful.Counters.GetValue("level") + 1;
                        if (value > highestLevel)
                        {
                            highestLevel = value;
                        }
                    }
                }
                
                return highestLevel;
            }

            return null;
        }
    }
}
