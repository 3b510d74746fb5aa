/*
 * Signals a resumed session and carries no data. The JSON body is empty, WriteTo writes nothing
 * and ReadFrom reads nothing, so the binary pair stays consistent.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Game.Models.Items;

    public class ResumeSessionMessage : DeferredMessage {
        public ResumeSessionMessage() {
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.SessionResumedRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            return new JSONObject();
        }

        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
        }
    }
}
