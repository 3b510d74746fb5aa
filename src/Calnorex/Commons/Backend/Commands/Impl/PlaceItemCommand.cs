/*
 * Places a new item on the grid after paying for it with a buy method or taking one from the
 * stock, then reports the placement to the server. Execute does the local work and stores the new
 * item's id in a field that CreateCustomMessage reads, so the message must be built after Execute
 * has run for the id to be right.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Commerce;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Places a new item of a code on the grid: bought with the buy method when there is one,
    /// or else taken from the stock. The new item goes to the server with its id.
    /// </summary>
    public class PlaceItemCommand : DeferredCommand
    {
        private IBuyService BuyService { get; set; }
        private IStockService StockService { get; set; }
        private IGridService GridService { get; set; }
        private IItemService ItemService { get; set; }
        private ItemFactory ItemFactory { get; set; }

        /// <summary>
        /// Execute sets this and CreateCustomMessage reads it; it keeps its default of 0 until
        /// Execute runs.
        /// </summary>
        private int itemId;

        [Parameter]
        public int Code { get; set; }

        [Parameter]
        public TilePosition Position { get; set; }

        [Parameter]
        public string BuyMethod { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        /// <summary>
        /// The result holds the new item under "item".
        /// </summary>
        public override OperationResult Execute()
        {
            var context = new BasicOperationContext(Flags);
            // A null BuyMethod means the item comes from the stock. Either way, the payment or
            // stock removal happens before an id is taken or an item is made.
            if (BuyMethod != null)
            {
                BuyService.Buy(SettingsModel.Instance.GetSettings<ItemSettings>().GetItemDefinition(Code), BuyMethod, context);
            }
            else
            {
                // Exactly one item of this code leaves the stock, and the flag context is not
                // passed here.
                StockService.RemoveItems(Code, 1);
            }
            itemId = ItemService.GetNextItemId();
            Item item = ItemFactory.CreateItem(itemId, Code, Position);
            GridService.PlaceItem(item);
            context.Put("item", item);
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            body.Add("code", Code);
            body.Add("id", itemId);
            body.Add("position", DeferredCommandMessage.GetJSON(Position));
            // Buy method and flags are sent only on the buy path. The stock path sends code, id
            // and position alone.
            if (BuyMethod != null)
            {
                body.Add("buyMethod", BuyMethod);
                body.Add("flags", DeferredCommandMessage.GetJSON(Flags));
                return new DeferredCommandMessage("com.calnorex.game.flex.command.grid.BuyAndPlaceItemRemoteCommand", body);
            }
            return new DeferredCommandMessage("com.calnorex.game.flex.command.grid.PlaceStockedItemRemoteCommand", body);
        }
    }
}
