/*
 * Spends a quantity of stocked items of one code, either selling or consuming them through the
 * stock service, and builds the matching sell or consume message for the server.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Consumes items of the stock, or sells them.
    /// </summary>
    public class SpendStockedItemsCommand : DeferredCommand
    {
        private IStockService StockService { get; set; }

        [Parameter]
        public int Code { get; set; }

        [Parameter]
        public int Quantity { get; set; }

        [Parameter]
        public bool Sell { get; set; }

        public override OperationResult Execute()
        {
            var context = new BasicOperationContext();
            if (Sell)
            {
                // SellItems gets no context, so on this path the result holds only what GetInfo
                // finds in the fresh context.
                StockService.SellItems(Code, Quantity);
            }
            else
            {
                // Consuming does receive the context, so anything it records there reaches the
                // result.
                StockService.ConsumeItems(Code, Quantity, context);
            }
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            // Code and quantity are sent, and Sell picks the remote command.
            body.Add("code", Code);
            body.Add("quantity", Quantity);
            return new DeferredCommandMessage(Sell ? "com.calnorex.game.flex.command.stock.SellStockedItemRemoteCommand" : "com.calnorex.game.flex.command.stock.ConsumeStockedItemRemoteCommand", body);
        }
    }
}
