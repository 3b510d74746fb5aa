/*
 * Sets up a mission. It sends the mission code, an army checksum and operation flags, both as a
 * JSON body and as a binary record of two Int32 values followed by the flags.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Contexts;
    using Calnorex.Commons.Utils;
    using Calnorex.Commons.Utils.IO;
    using Calnorex.Commons.Utils.Json;

    public class SetUpMissionMessage : DeferredMessage {
        private int missionCode;
        /// <summary>
        /// Sent in JSON under the key "armyHash". The value is passed through as given and is never
        /// computed in this class.
        /// </summary>
        private int armyChecksum;
        private OperationFlag[] flags;

        public SetUpMissionMessage() {
        }
        
        /// <summary>
        /// Stores the values as given without checking them. A null flags array reaches JSONHelper
        /// and IOHelper unchanged.
        /// </summary>
        public SetUpMissionMessage(int missionCode, int armyChecksum, OperationFlag[] flags) {
            this.missionCode = missionCode;
            this.armyChecksum = armyChecksum;
            this.flags = flags;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.combat.SetUpMissionRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("mission", missionCode);
            res.Add("armyHash", armyChecksum);
            res.Add("flags", JSONHelper.GetJSON(flags));
            return res;
        }

        /// <summary>
        /// Field order is mission code, checksum and then flags. Swapping the first two would still
        /// read back without error but would exchange their values.
        /// </summary>
        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            writer.Write(missionCode);
            writer.Write(armyChecksum);
            IOHelper.Write(flags, writer);
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            missionCode = reader.ReadInt32();
            armyChecksum = reader.ReadInt32();
            // Flags are read last, matching WriteTo.
            flags = IOHelper.ReadFlags(reader);
        }
    }
}
