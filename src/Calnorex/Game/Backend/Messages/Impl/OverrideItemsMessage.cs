/*
 * Server message that carries a list of item ids to a remote command class; OverrideItemsCommand
 * creates it from its ItemsIds parameter.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Game.Backend.Messages.Impl
{
    public class OverrideItemsMessage : OnlineMessage
    {
        private IList<int> itemsIds;

        public OverrideItemsMessage(IList<int> itemsIds)
        {
            this.itemsIds = itemsIds;
        }

        protected override string Class
        {
            get { return "com.calnorex.game.flex.command.state.CustomItemInteractionRemoteCommand"; }
        }

        protected override JSONObject GetBodyDataJson()
        {
            var body = new JSONObject();
            // The ids go under the key "itemIds" as one JSON value built from the whole list.
            body.Add("itemIds", JSONHelper.GetJSONValue(itemsIds));
            return body;
        }
    }
}
