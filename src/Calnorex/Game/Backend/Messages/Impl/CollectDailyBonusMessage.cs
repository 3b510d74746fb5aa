namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.IO;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;

    /// <summary>
    /// Collects the reward of an activated day of the daily bonus grid. The time zone offsets
    /// (in minutes) at the account's creation and now let the server count the days as the
    /// player's clock does.
    /// </summary>
    public class CollectDailyBonusMessage : DeferredMessage {

        private Int32 day;
        private TimeSpan initialUtcOffset;
        private TimeSpan currentUtcOffset;

        public CollectDailyBonusMessage() {
        }

        public CollectDailyBonusMessage(Int32 day, TimeSpan initialUtcOffset, TimeSpan currentUtcOffset) {
            this.day = day;
            this.initialUtcOffset = initialUtcOffset;
            this.currentUtcOffset = currentUtcOffset;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.dailybonus.CollectDailyBonusRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("day", day);
            res.Add("initialUtcOffset", (Int32)initialUtcOffset.TotalMinutes);
            res.Add("currentUtcOffset", (Int32)currentUtcOffset.TotalMinutes);
            return res;
        }

        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            writer.Write(day);
            writer.Write(initialUtcOffset.Ticks);
            writer.Write(currentUtcOffset.Ticks);
        }

        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            day = reader.ReadInt32();
            initialUtcOffset = new TimeSpan(reader.ReadInt64());
            currentUtcOffset = new TimeSpan(reader.ReadInt64());
        }
    }
}
