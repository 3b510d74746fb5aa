/*
 * Removes a placed item from the grid and then either sells it or puts one item of its code back
 * in the stock, building the matching sell or stock message for the server.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Commerce;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Takes a placed item off the grid, and sells it or puts it in the stock.
    /// </summary>
    public class RemoveItemCommand : DeferredCommand
    {
        private IGridService GridService { get; set; }
        private IStockService StockService { get; set; }
        private ISellService SellService { get; set; }

        [Parameter]
        public int ItemId { get; set; }

        [Parameter]
        public bool Sell { get; set; }

        public override OperationResult Execute()
        {
            // Unlike the buy commands, this context is built with no flags.
            var context = new BasicOperationContext();
            // RemoveItem hands back the removed item, which the next step needs: selling takes the
            // item itself, while stocking takes only its code.
            Item item = GridService.RemoveItem(ItemId);
            if (Sell)
            {
                SellService.Sell(item, 1, context);
            }
            else
            {
                StockService.StockItems(item.Code, 1);
            }
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            // Only the item id is sent. The command name tells the server whether to sell or
            // stock.
            body.Add("item", ItemId);
            return new DeferredCommandMessage(Sell ? "com.calnorex.game.flex.command.grid.SellPlacedItemRemoteCommand" : "com.calnorex.game.flex.command.grid.StockPlacedItemRemoteCommand", body);
        }
    }
}
