using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Runs an action of the state of an item of the town or of the rack.
    /// </summary>
    public class ItemInteractCommand : DeferredCommand
    {
        private IStateService StateService { get; set; }
        private IItemService ItemService { get; set; }
        private IItemService RackService { get; set; }

        [Parameter]
        public int ItemId { get; set; }

        [Parameter]
        public string Action { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        /// <summary>
        /// The result holds the item, and the costs and rewards the action took and gave.
        /// </summary>
        public override OperationResult Execute()
        {
            var context = new BasicOperationContext(Flags);
            Item item = ItemService.GetItem(ItemId) ?? RackService.GetItem(ItemId);
            StateService.PerformAction(item, Action, context);
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            body.Add("item", ItemId);
            body.Add("action", Action);
            body.Add("flags", DeferredCommandMessage.GetJSON(Flags));
            return new DeferredCommandMessage("com.calnorex.game.flex.command.state.ItemInteractionRemoteCommand", body);
        }
    }
}
