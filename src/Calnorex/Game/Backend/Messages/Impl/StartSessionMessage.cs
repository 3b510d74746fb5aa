/*
 * Holds a deferred backend message that reports session start with the initial and current UTC
 * offsets. JSON sends them as hours, while the binary form keeps exact ticks. WriteTo and ReadFrom
 * share one field order.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
  using System;
  using System.IO;

  using UnityEngine;

  using Calnorex.Commons.Backend.Messages;
  using Calnorex.Commons.Injection;
  using Calnorex.Commons.Utils;
  using Calnorex.Commons.Utils.Json;

  public class StartSessionMessage : DeferredMessage {
    private TimeSpan initialUtcOffset;
    private TimeSpan currentUtcOffset;

    /// <summary>
    /// Parameterless form, whose fields ReadFrom fills.
    /// </summary>
    public StartSessionMessage() {}

    public StartSessionMessage(TimeSpan initialUtcOffset, TimeSpan currentUtcOffset) {
      this.initialUtcOffset = initialUtcOffset;
      this.currentUtcOffset = currentUtcOffset;
    }

    protected override string Class {
      get {
        return "com.calnorex.game.flex.command.SessionStartedRemoteCommand";
      }
    }

    protected override JSONObject GetBodyDataJson() {
      JSONObject bodyDataJson = new JSONObject();
      // Offsets are sent as fractional hours, so +05:30 becomes 5.5.
      bodyDataJson.Add("initialDtz", this.initialUtcOffset.TotalHours);
      bodyDataJson.Add("dtz", this.currentUtcOffset.TotalHours);
      return bodyDataJson;
    }

    protected override void WriteTo(BinaryWriter writer, int majorVersion) {
      // Ticks give an exact round trip; the initial offset must be written and read before the
      // current one.
      writer.Write(this.initialUtcOffset.Ticks);
      writer.Write(this.currentUtcOffset.Ticks);
    }

    protected override void ReadFrom(BinaryReader reader, int majorVersion) {
      this.initialUtcOffset = TimeSpan.FromTicks(reader.ReadInt64());
      this.currentUtcOffset = TimeSpan.FromTicks(reader.ReadInt64());
    }
  }
}
