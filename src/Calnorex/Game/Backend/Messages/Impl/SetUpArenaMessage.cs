/*
 * Sets up an arena fight against a given opponent with operation flags. It writes an Int64
 * opponent id followed by the flags, and ReadFrom reads them back in that order.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Contexts;
    using Calnorex.Commons.Utils;
    using Calnorex.Commons.Utils.IO;
    using Calnorex.Commons.Utils.Json;

    public class SetUpArenaMessage : DeferredMessage {

        private long opponentId;
        /// <summary>
        /// Unlike the other fields this one is public, so callers can replace the flags after
        /// construction.
        /// </summary>
        public OperationFlag[] flags;

        public SetUpArenaMessage() {
        }

        public SetUpArenaMessage(long opponentId, OperationFlag[] flags) {
            this.opponentId = opponentId;
            this.flags = flags;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.multiplayer.SetUpMultiplayerRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("opponentId", opponentId);
            // Flags go through JSONHelper, whose output format is defined there.
            res.Add("flags", JSONHelper.GetJSON(flags));
            return res;
        }

        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            // The opponent id is written as eight bytes, which is why ReadFrom uses ReadInt64.
            writer.Write(opponentId);
            IOHelper.Write(this.flags, writer);
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            opponentId = reader.ReadInt64();
            // The flags are decoded by IOHelper.ReadFlags, which must match the encoding written
            // by IOHelper.Write.
            this.flags = IOHelper.ReadFlags(reader);
        }
    }
}
