/*
 * Base message contract: a settable timestamp and a JSON representation.
 */
#region

using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Messages
{
    public interface IMessage
    {
        long Timestamp { get; set; }

        JSONObject ToJSON();
    }
}
