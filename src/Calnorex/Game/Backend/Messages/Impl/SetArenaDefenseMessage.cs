/*
 * Sends the army chosen for arena defence. The army becomes a JSON body, and the binary round trip
 * goes through the matching IOHelper write and read calls.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils;
    using Calnorex.Commons.Utils.IO;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Game.Models.Armies;

    public class SetArenaDefenseMessage : DeferredMessage {
        private UserArmy army;

        /// <summary>
        /// Used before ReadFrom, which assigns the army.
        /// </summary>
        public SetArenaDefenseMessage() {
        }

        public SetArenaDefenseMessage(UserArmy army) {
            this.army = army;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.multiplayer.SetDefenseArmyRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            // A single army is sent under the plural key "selectedArmies".
            res.Add("selectedArmies", JSONHelper.GetJSON(army));
            return res;
        }

        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            // ReadUserArmy must consume exactly the bytes this call writes for the army.
            IOHelper.Write(army, writer);
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            army = IOHelper.ReadUserArmy(reader);
        }
    }
}
