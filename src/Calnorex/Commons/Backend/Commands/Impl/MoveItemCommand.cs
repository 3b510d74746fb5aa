/*
 * Moves a placed item to a tile through the grid service, either alone or together with its stack,
 * and builds the matching move message for the server. The Stack flag chooses both the grid call
 * and the remote command.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Moves a placed item, alone or with the items stacked on it.
    /// </summary>
    public class MoveItemCommand : DeferredCommand
    {
        private IGridService GridService { get; set; }

        [Parameter]
        public int ItemId { get; set; }

        [Parameter]
        public TilePosition To { get; set; }

        [Parameter]
        public bool Stack { get; set; }

        public override OperationResult Execute()
        {
            if (Stack)
            {
                GridService.MoveItemStack(ItemId, To);
            }
            else
            {
                GridService.MoveItem(ItemId, To);
            }
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            body.Add("item", ItemId);
            // The target tile is encoded with DeferredCommandMessage.GetJSON under position. Stack
            // is not in the body; it shows only in which command is named.
            body.Add("position", DeferredCommandMessage.GetJSON(To));
            return new DeferredCommandMessage(Stack ? "com.calnorex.game.flex.command.grid.MoveItemStackRemoteCommand" : "com.calnorex.game.flex.command.grid.MoveItemRemoteCommand", body);
        }
    }
}
