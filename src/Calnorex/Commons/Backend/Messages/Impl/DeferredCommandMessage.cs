#region

using System.Collections.Generic;
using System.IO;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Messages.Impl
{
    /// <summary>
    /// A deferred message whose remote command and body its command gives. Both are kept in its
    /// bytes as text.
    /// </summary>
    public class DeferredCommandMessage : DeferredMessage
    {
        private string remoteCommand;

        private JSONObject body;

        public DeferredCommandMessage()
        {
        }

        public DeferredCommandMessage(string remoteCommand, JSONObject body)
        {
            this.remoteCommand = remoteCommand;
            this.body = body;
        }

        protected override string Class
        {
            get { return remoteCommand; }
        }

        protected override JSONObject GetBodyDataJson()
        {
            return body;
        }

        protected override void WriteTo(BinaryWriter writer, int majorVersion)
        {
            writer.Write(remoteCommand);
            writer.Write(body.ToString());
        }

        protected override void ReadFrom(BinaryReader reader, int majorVersion)
        {
            remoteCommand = reader.ReadString();
            body = JSONObject.Parse(reader.ReadString());
        }

        /// <summary>
        /// The flags by name; none give an empty array.
        /// </summary>
        public static JSONArray GetJSON(IEnumerable<OperationFlag> flags)
        {
            JSONArray json = new JSONArray();
            if (flags != null)
            {
                foreach (OperationFlag flag in flags)
                {
                    json.Add(flag.Name);
                }
            }
            return json;
        }

        /// <summary>
        /// The position as the world's items carry it.
        /// </summary>
        public static JSONObject GetJSON(TilePosition position)
        {
            JSONObject json = new JSONObject();
            json.Add("x", position.x);
            json.Add("y", position.y);
            json.Add("z", position.z);
            json.Add("gridCode", position.gridCode);
            json.Add("orientation", position.orientation.Code);
            return json;
        }
    }
}
