#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Messages
{
    /// <summary>
    /// A message for what the client has already done on its own: it waits in the message buffer,
    /// in its byte form, until the broker sends it. The header carries the last random number the
    /// client drew ("rnd") and the values of its checks ("chk"), so the server can repeat the
    /// operation and compare. Every subclass keeps a constructor without arguments, through which
    /// the buffer makes it again from its bytes.
    /// </summary>
    public abstract class DeferredMessage : Message, IDeferredMessage
    {
        public int LastRandom { get; set; }

        public Dictionary<string, object> CheckValues { get; set; }

        protected override JSONObject GetHeaderDataJson()
        {
            JSONObject header = base.GetHeaderDataJson();
            header.Add("rnd", LastRandom);
            if (CheckValues != null)
            {
                JSONObject checks = new JSONObject();
                foreach (KeyValuePair<string, object> check in CheckValues)
                {
                    checks.Add(check.Key, ToText(check.Value));
                }
                header.Add("chk", checks);
            }
            return header;
        }

        /// <summary>
        /// Writes the message's own data after the timestamp, the random number and the checks.
        /// </summary>
        protected abstract void WriteTo(BinaryWriter writer, int majorVersion);

        /// <summary>
        /// Reads back, in the same order, what WriteTo wrote with that major version.
        /// </summary>
        protected abstract void ReadFrom(BinaryReader reader, int majorVersion);

        public byte[] Serialize(int majorVersion)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(Timestamp);
                    writer.Write(LastRandom);
                    writer.Write(CheckValues == null ? -1 : CheckValues.Count);
                    if (CheckValues != null)
                    {
                        foreach (KeyValuePair<string, object> check in CheckValues)
                        {
                            writer.Write(check.Key);
                            writer.Write(ToText(check.Value));
                        }
                    }
                    WriteTo(writer, majorVersion);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Check values come back as the text they are sent as.
        /// </summary>
        public void Deserialize(byte[] bytes, int majorVersion)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
            {
                Timestamp = reader.ReadInt64();
                LastRandom = reader.ReadInt32();
                int checks = reader.ReadInt32();
                CheckValues = checks < 0 ? null : new Dictionary<string, object>();
                for (int i = 0; i < checks; i++)
                {
                    CheckValues[reader.ReadString()] = reader.ReadString();
                }
                ReadFrom(reader, majorVersion);
            }
        }

        private static string ToText(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }
}
