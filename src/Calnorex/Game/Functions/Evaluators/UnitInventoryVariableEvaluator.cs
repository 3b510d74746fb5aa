/*
 * Resolves "GC:UNIT_INVENTORY:<unitCode>" to the number of units of that code the player has. The
 * total is stock quantity, plus one for each producer item currently producing or holding a ready
 * unit of that code, plus the units of that code in the player's arena defense. Any other prefix,
 * or a suffix that is not an integer, yields null.
 */
using System;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Links;
using Calnorex.Game.Services.Arena;

namespace Calnorex.Game.Functions.Evaluators
{
    public class UnitInventoryVariableEvaluator : IVariableEvaluator
    {
        protected const string Prefix = "GC:UNIT_INVENTORY:";

        private IItemService ItemService
        {
            get;
            set;
        }

        private IStockService StockService
        {
            get;
            set;
        }

        private IArenaService ArenaService
        {
            get;
            set;
        }

        public double? Eval(string variable, IOperationContext context)
        {
            if (variable.StartsWith(Prefix))
            {
                int unitCode;
                // Example: "GC:UNIT_INVENTORY:12" reads unit code 12, while a suffix like "abc"
                // fails to parse and falls through to null.
                if (int.TryParse(variable.Substring(Prefix.Length), out unitCode))
                {                
                    var total = StockService.GetQuantity(unitCode);

                    // In addition to the stock, also add those being produced 
                    // (those with a producer and that produce the desired unit)
                    var linkSettings = SettingsModel.Instance.GetSettings<LinkSettings>(); 
                    var producerTags = linkSettings.GetReferences("producer", unitCode);
                    // A null reference list means no producer tags are linked to this unit, so
                    // only stock and defense count.
                    if (producerTags != null)
                    {
                        foreach (var tag in producerTags)
                        {                  
                            var items = ItemService.GetItemsByTag(tag);
                            foreach (var item in items)
                            {
                                if (item.HasCapability<IStateful>())
                                {
                                    var stateful = item.GetCapability<IStateful>();
                                    var stateName = stateful.LastKnownState.Name;
                                    // Each matching producer adds exactly one unit. For unit 12,
                                    // states "Producing-12-…" and "Ready-12" match. The trailing
                                    // dash keeps "Producing-123-…" from matching unit 12, but
                                    // "Ready-12" must match exactly.
                                    if (stateName.StartsWith("Producing-" + unitCode + "-") ||
                                        stateName == "Ready-" + unitCode)
                                    {
                                        total++;
                                    }
                                }
                            }
                        }
                    }
                    
                    // In addition to the stock, also add those in the defense of the current user
                    var defense = ArenaService.GetDefense();
                    // With no defense set up, only stock and production are counted.
                    if (defense != null)
                    {
                        total += defense.Units.Count((unit) => unit.Code == unitCode);
                    }

                    return total;
                }
            }

            return null;
        }
    }
}
