/*
 * Sends a new nickname as a one-key JSON body and stores it in binary as a single string.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;

    public class SetNicknameMessage : DeferredMessage {

        /// <summary>
        /// Must be non-null before WriteTo, since BinaryWriter.Write(string) throws on null.
        /// </summary>
        private String nickname;

        public SetNicknameMessage() {
        }

        public SetNicknameMessage(String nickname) {
            this.nickname = nickname;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.config.UpdateNicknameRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("nickname", nickname);
            return res;
        }

        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            // BinaryWriter writes a length prefix and then the string as UTF-8 by default, which
            // is the format ReadString expects.
            writer.Write(nickname);
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            nickname = reader.ReadString();
        }
    }
}
