/*
 * Buys through the buy service using the item definition looked up by code in the item settings,
 * then builds the server message from the same code, buy method and flags. No item is created,
 * placed or stocked here; only what the buy service does happens locally.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Commerce;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Buys what the buy method of an item definition gives, without placing or stocking an item.
    /// </summary>
    public class BuyItemCommand : DeferredCommand
    {
        private IBuyService BuyService { get; set; }

        [Parameter]
        public int Code { get; set; }

        [Parameter]
        public string BuyMethod { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        public override OperationResult Execute()
        {
            var context = new BasicOperationContext(Flags);
            // The definition is read from SettingsModel.Instance when Execute runs, while the
            // message sends only the code and not the definition.
            BuyService.Buy(SettingsModel.Instance.GetSettings<ItemSettings>().GetItemDefinition(Code), BuyMethod, context);
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            body.Add("code", Code);
            body.Add("buyMethod", BuyMethod);
            body.Add("flags", DeferredCommandMessage.GetJSON(Flags));
            return new DeferredCommandMessage("com.calnorex.game.flex.command.commerce.BuyItemRemoteCommand", body);
        }
    }
}
