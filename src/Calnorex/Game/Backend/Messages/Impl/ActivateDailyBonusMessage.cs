/*
 * Serialises a daily bonus activation request for the server. It carries the day number as JSON
 * under "day" or as a binary Int32.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;

    /// <summary>
    /// Activates a day of the daily bonus grid, paying its cost.
    /// </summary>
    public class ActivateDailyBonusMessage : DeferredMessage {

        private Int32 day;

        /// <summary>
        /// Leaves day at 0 until ReadFrom fills it.
        /// </summary>
        public ActivateDailyBonusMessage() {
        }

        public ActivateDailyBonusMessage(Int32 day) {
            this.day = day;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.dailybonus.ActivateDailyBonusRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("day", day);
            return res;
        }

        /// <summary>
        /// WriteTo and ReadFrom must match: each handles a single Int32, whatever majorVersion is.
        /// </summary>
        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            writer.Write(day);
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            day = reader.ReadInt32();
        }
    }
}
