/*
 * Buys a quantity of items of one code through the stock service and either keeps them in the
 * stock or consumes them at once, sending the same choice to the server. The Consume flag picks
 * both the local stock call and the remote command, so the two stay in step.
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
    /// Buys items into the stock, or buys and consumes them at once.
    /// </summary>
    public class BuyStockedItemsCommand : DeferredCommand
    {
        private IStockService StockService { get; set; }

        [Parameter]
        public int Code { get; set; }

        [Parameter]
        public int Quantity { get; set; }

        [Parameter]
        public string BuyMethod { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        [Parameter]
        public bool Consume { get; set; }

        public override OperationResult Execute()
        {
            var context = new BasicOperationContext(Flags);
            // Both branches get the same code, buy method, quantity and flag-built context; only
            // the stock call differs.
            if (Consume)
            {
                StockService.BuyAndConsumeItems(Code, BuyMethod, Quantity, context);
            }
            else
            {
                StockService.BuyAndStockItems(Code, BuyMethod, Quantity, context);
            }
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            // Consume itself is not written into the body. The server learns it only from which
            // remote command is named.
            var body = new JSONObject();
            body.Add("code", Code);
            body.Add("quantity", Quantity);
            body.Add("buyMethod", BuyMethod);
            body.Add("flags", DeferredCommandMessage.GetJSON(Flags));
            return new DeferredCommandMessage(Consume ? "com.calnorex.game.flex.command.stock.BuyAndConsumeItemRemoteCommand" : "com.calnorex.game.flex.command.stock.BuyAndStockItemRemoteCommand", body);
        }
    }
}
