/*
 * Sends ship equipment codes together with operation flags. The JSON body has a codes array and
 * the flags, and the binary form is a count, the codes and then the flags in IOHelper's encoding.
 * ReadFrom reads them back in that order.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Contexts;
    using Calnorex.Commons.Utils;
    using Calnorex.Commons.Utils.IO;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Game.Models.Items;

    public class SetShipEquipmentsMessage : DeferredMessage {
        /// <summary>
        /// Any sequence is accepted, but WriteTo enumerates it twice, to count it and then to write
        /// it, so it must be stable between the two passes.
        /// </summary>
        private IEnumerable<int> codes;
        private OperationFlag[] flags;

        public SetShipEquipmentsMessage() {
        }

        public SetShipEquipmentsMessage(IEnumerable<int> codes, OperationFlag[] flags) {
            this.codes = codes;
            this.flags = flags;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.combat.UpdateShipEquipmentRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("codes", new JSONArray(codes));
            // Flags are converted to JSON by JSONHelper, while the codes are wrapped directly in a
            // JSONArray.
            res.Add("flags", JSONHelper.GetJSON(flags));
            return res;
        }

        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            // The written count tells ReadFrom how many codes to read before it reaches the flags.
            // A mismatch would make ReadFlags start in the wrong place.
            writer.Write(codes.Count());
            foreach(int code in codes) {
                writer.Write(code);
            }
            IOHelper.Write(flags, writer);
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            List<int> codesLst = new List<int>();
            int numEquipments = reader.ReadInt32();
            for (int i = 0; i < numEquipments; i++) {
                codesLst.Add(reader.ReadInt32());
            }
            this.codes = codesLst;
            // Flags are read only after the codes, because WriteTo puts them last.
            this.flags = IOHelper.ReadFlags(reader);
        }
    }
}
