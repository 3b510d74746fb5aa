#region

using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Messages
{
    /// <summary>
    /// A request for the server: the remote command named by Class, a header with what the server
    /// needs to know of the request and a body with the command's own data. Its JSON form is
    /// {"class": ..., "header": {...}, "body": {...}}.
    /// </summary>
    public abstract class Message : IMessage
    {
        /// <summary>
        /// Milliseconds since 1970-01-01 UTC of the moment the message was made.
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// The name of the server's remote command.
        /// </summary>
        protected abstract string Class { get; }

        /// <summary>
        /// Subclasses add their keys to the base header.
        /// </summary>
        protected virtual JSONObject GetHeaderDataJson()
        {
            JSONObject header = new JSONObject();
            header.Add("ts", Timestamp);
            return header;
        }

        protected abstract JSONObject GetBodyDataJson();

        public JSONObject ToJSON()
        {
            JSONObject json = new JSONObject();
            json.Add("class", Class);
            json.Add("header", GetHeaderDataJson());
            json.Add("body", GetBodyDataJson());
            return json;
        }

        public override string ToString()
        {
            return string.Format("[{0} {1}]", GetType().Name, Timestamp);
        }
    }
}
