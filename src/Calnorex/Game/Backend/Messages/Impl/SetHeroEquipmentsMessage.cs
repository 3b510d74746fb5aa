/*
 * Sends a list of hero equipment codes, as a JSON array and as a length-prefixed Int32 list in
 * binary. ReadFrom rebuilds the codes as a List in the same order.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Commons.Models.Gaming;
    using Calnorex.Game.Models.Items;

    public class SetHeroEquipmentsMessage : DeferredMessage {
        /// <summary>
        /// Held as any sequence. WriteTo enumerates it twice, once to count it and once to write
        /// it, so it must yield the same items both times.
        /// </summary>
        private IEnumerable<int> codes;

        public SetHeroEquipmentsMessage() {
        }

        public SetHeroEquipmentsMessage(IEnumerable<int> codes) {
            this.codes = codes;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.combat.UpdateHeroEquipmentRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();

            res.Add("codes", new JSONArray(codes));
            return res;
        }

        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            // Count() walks the whole sequence when it is not a collection. The count written here
            // must match the items that follow, because ReadFrom reads that many.
            writer.Write(codes.Count());
            foreach (int code in codes) {
                writer.Write(code);
            }
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            // The list is filled in stream order, so the codes come back in the order they were
            // written.
            List<int> codesLst = new List<int>();
            int numEquipments = reader.ReadInt32();
            for (int i = 0; i < numEquipments; i++) {
                codesLst.Add(reader.ReadInt32());
            }
            codes = codesLst;
        }
    }
}
