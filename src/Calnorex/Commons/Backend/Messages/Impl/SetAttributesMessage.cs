/*
 * Builds the deferred message that sets an item's attributes, turning the dictionary into a JSON
 * body before the base constructor receives it.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Messages.Impl
{
    /// <summary>
    /// Sets attributes of an item; the others it has stay.
    /// </summary>
    public class SetAttributesMessage : DeferredCommandMessage
    {
        public SetAttributesMessage()
        {
        }

        public SetAttributesMessage(int itemId, Dictionary<string, string> attributes)
            : base("com.calnorex.game.flex.command.state.SetAttributesRemoteCommand", GetBody(itemId, attributes))
        {
        }

        /// <summary>
        /// This is static because it runs inside the base constructor call. For item 7 with color
        /// set to red it gives {"item": 7, "attributes": {"color": "red"}}. A null dictionary
        /// throws in the foreach.
        /// </summary>
        private static JSONObject GetBody(int itemId, Dictionary<string, string> attributes)
        {
            JSONObject values = new JSONObject();
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                values.Add(attribute.Key, attribute.Value);
            }
            JSONObject body = new JSONObject();
            body.Add("item", itemId);
            body.Add("attributes", values);
            return body;
        }
    }
}
