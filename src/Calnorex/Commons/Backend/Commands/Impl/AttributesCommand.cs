/*
 * Applies a change to an item's attributes locally through the attribute service and builds the
 * matching message for the server. Execute and CreateCustomMessage test Attributes and Keys in the
 * same order, so the local change and the message always take the same one of the three branches.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Attributes;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Sets attributes of an item, or, with no attributes, resets the keys given, or all of them
    /// when no keys are given either.
    /// </summary>
    public class AttributesCommand : DeferredCommand
    {
        private IAttributeService AttributeService { get; set; }

        [Parameter]
        public int ItemId { get; set; }

        [Parameter]
        public Dictionary<string, string> Attributes { get; set; }

        [Parameter]
        public string[] Keys { get; set; }

        public override OperationResult Execute()
        {
            // Attributes wins when both are given. An empty dictionary still takes this branch and
            // sets nothing.
            if (Attributes != null)
            {
                AttributeService.SetAttributes(ItemId, Attributes);
            }
            else if (Keys != null)
            {
                // An empty Keys array still comes here rather than to ClearAttributes; only a null
                // Keys clears every attribute.
                AttributeService.ResetAttributes(ItemId, Keys);
            }
            else
            {
                AttributeService.ClearAttributes(ItemId);
            }
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            if (Attributes != null)
            {
                return new SetAttributesMessage(ItemId, Attributes);
            }
            var body = new JSONObject();
            body.Add("item", ItemId);
            // A null Keys sends the clear command with only the item id. An empty array sends the
            // reset command with an empty keys list.
            if (Keys == null)
            {
                return new DeferredCommandMessage("com.calnorex.game.flex.command.state.ClearAttributesRemoteCommand", body);
            }
            var keys = new JSONArray();
            foreach (string key in Keys)
            {
                keys.Add(key);
            }
            body.Add("keys", keys);
            return new DeferredCommandMessage("com.calnorex.game.flex.command.state.ResetAttributesRemoteCommand", body);
        }
    }
}
