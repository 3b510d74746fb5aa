/*
 * Reports whether any stateful item on grid 1 has something ready. It scans the items tagged
 * "Stateful" and returns true at the first one that meets any of three tests: it is upgrade-ready,
 * it is a shrine-of-gems item in its "Ready" state, or it is in a "Ready-" state whose press
 * reward fits in stock. If no item passes, the result is false.
 */
namespace Calnorex.Game.Facades.Fortress
{
    using System;
    using System.Collections.Generic;
    using Calnorex.Commons.Contexts;
    using Calnorex.Commons.Facades;
    using Calnorex.Commons.Facades.Items;
    using Calnorex.Commons.Models.Capabilities.States;
    using Calnorex.Commons.Models.Items;
    using Calnorex.Commons.Models.States;
    using Calnorex.Commons.Models.States.Definitions;
    using Calnorex.Commons.Models.Timers;
    using Calnorex.Commons.Models.Trades;
    using Calnorex.Commons.Services.Grids;
    using Calnorex.Commons.Services.Stocks;
    using Calnorex.Commons.Services.States;
    using Calnorex.Commons.Services.Trades;
    using Calnorex.Game.Popups;
    using Timer = Calnorex.Commons.Models.Timers.Timer;

    public class FortressFacade : BaseFacade
    {
        protected const string StatefulTag = "Stateful";
        protected const string ShrineOfGemsPrefix = "ShrineOfGems";

        private IGridService GridService { get; set; }

        private IStockService StockService { get; set; }

        private ITradeService TradeService { get; set; }

        /// <summary>
        /// Items without the IStateful capability are skipped despite the tag. One operation
        /// context is shared by every reward calculation in the scan.
        /// </summary>
        public bool HasReadyItems()
        {
            IOperationContext context = new BasicOperationContext();
            IList<Item> items = this.GridService.GetItemsByTag(1, StatefulTag);
            foreach (Item item in items)
            {
                if (item.HasCapability<IStateful>())
                {
                    IStateful stateful = item.GetCapability<IStateful>();

                    // "UpgradeReady" counts at once, with no stock check.
                    if (stateful.LastKnownState.Name == "UpgradeReady")
                    {
                        return true;
                    }

                    // For "Ready-" states the press action's reward is resolved and only its stock
                    // values are checked. The item counts only if every one of them fits, and a
                    // reward with no stock values counts as ready. With no press action this test
                    // fails, and the shrine test below still runs.
                    if (stateful.LastKnownState.Name.StartsWith("Ready-"))
                    {
                        IStateActionDefinition actionDefinition = stateful.LastKnownState.GetAction("press");
                        if (actionDefinition != null)
                        {
                            IEnumerable<ITradeValue> rewardedTradeValues = this.TradeService.GetRewardValues(actionDefinition.Reward, context, 1);
                            IEnumerable<StockTradeValue> rewardedStocksTradeValues = this.TradeService.GetTradeValues<StockTradeValue>(rewardedTradeValues);
                            // Despite its name, this stays true only while every stock can take
                            // its quantity; the first stock that cannot clears it and ends the
                            // loop.
                            bool foundFullStock = true;
                            foreach (StockTradeValue currentStockTradeValue in rewardedStocksTradeValues)
                            {
                                if (!this.StockService.CanAddToStock(currentStockTradeValue.Code, currentStockTradeValue.Quantity))
                                {
                                    foundFullStock = false;
                                    break;
                                }
                            }

                            if (foundFullStock)
                            {
                                return true;
                            }
                        }
                    }

                    // Shrine items use the plain "Ready" state name, which the "Ready-" prefix
                    // test above does not match.
                    if (item.Definition.Name.StartsWith(ShrineOfGemsPrefix) && stateful.LastKnownState.Name == "Ready")
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
