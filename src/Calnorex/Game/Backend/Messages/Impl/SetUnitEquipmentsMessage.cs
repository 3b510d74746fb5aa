/*
 * Sends the equipment codes for one unit. The unit code goes under "unit" and the equipment under
 * "codes" in JSON, and in binary the unit code is followed by a count and the equipment codes.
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

    public class SetUnitEquipmentsMessage : DeferredMessage {
        private int code;
        /// <summary>
        /// A sequence that WriteTo enumerates twice, once for Count() and once for the loop, so
        /// both passes must agree.
        /// </summary>
        private IEnumerable<int> equipments;

        public SetUnitEquipmentsMessage() {
        }

        public SetUnitEquipmentsMessage(int code, IEnumerable<int> equipments) {
            this.code = code;
            this.equipments = equipments;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.combat.UpdateUnitEquipmentRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("unit", code);
            res.Add("codes", new JSONArray(equipments));
            return res;
        }

        /// <summary>
        /// The layout is the unit code, the equipment count, then each equipment code as an Int32.
        /// For unit 7 with equipment 3 and 4 that gives the values 7, 2, 3, 4.
        /// </summary>
        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            writer.Write(code);
            writer.Write(equipments.Count());
            foreach (int equipment in equipments) {
                writer.Write(equipment);
            }
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            // The unit code is read first, matching WriteTo, and then the count tells the loop how
            // many equipment codes follow.
            code = reader.ReadInt32();
            List<int> equipmentsLst = new List<int>();
            int numEquipments = reader.ReadInt32();
            for (int i = 0; i < numEquipments; i++) {
                equipmentsLst.Add(reader.ReadInt32());
            }
            equipments = equipmentsLst;
        }
    }
}
