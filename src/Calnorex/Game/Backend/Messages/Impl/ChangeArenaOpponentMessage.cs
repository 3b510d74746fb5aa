/*
 * Serialises the request to swap the arena opponent. Its only payload is the operation flags,
 * written as JSON through JSONHelper or as binary through IOHelper.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Contexts;
    using Calnorex.Commons.Utils.IO;
    using Calnorex.Commons.Utils.Json;

    /// <summary>
    /// Replaces the arena opponent, paying its cost. The operation flags travel with the request
    /// and are persisted.
    /// </summary>
    public class ChangeArenaOpponentMessage : DeferredMessage {
        private OperationFlag[] flags;

        /// <summary>
        /// Leaves flags null until ReadFrom reads them.
        /// </summary>
        public ChangeArenaOpponentMessage() {
        }

        public ChangeArenaOpponentMessage(OperationFlag[] flags) {
            this.flags = flags;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.multiplayer.ChangeOpponentRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("flags", JSONHelper.GetJSON(flags));
            return res;
        }

        /// <summary>
        /// ReadFrom must read back exactly what WriteTo wrote, so IOHelper.Write and
        /// IOHelper.ReadFlags are used as a pair; majorVersion is ignored in both.
        /// </summary>
        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            IOHelper.Write(flags, writer);
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            flags = IOHelper.ReadFlags(reader);
        }
    }
}
