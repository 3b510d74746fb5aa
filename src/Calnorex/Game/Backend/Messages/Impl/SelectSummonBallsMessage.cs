/*
 * Sends the summon ball selection command with no payload. The JSON body is empty, and WriteTo and
 * ReadFrom neither write nor read anything, which keeps the two in step.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils;
    using Calnorex.Commons.Utils.Json;

    public class SelectSummonBallsMessage : DeferredMessage {
        public SelectSummonBallsMessage() {
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.combat.SelectActiveSummonBallsRemoteCommand";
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
