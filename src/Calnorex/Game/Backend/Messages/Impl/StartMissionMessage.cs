/*
 * Holds a deferred backend message that starts a mission, identified by its code, with the
 * selected army. The JSON body addresses the remote command, and the binary form stores the code
 * and then the army.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
  using System.IO;

  using UnityEngine;

  using Calnorex.Commons.Backend.Messages;
  using Calnorex.Commons.Injection;
  using Calnorex.Commons.Utils;
  using Calnorex.Commons.Utils.IO;
  using Calnorex.Commons.Utils.Json;

  using Calnorex.Game.Models.Armies;

  public class StartMissionMessage : DeferredMessage {
    private int missionCode;
    private UserArmy army;

    /// <summary>
    /// Parameterless form, whose fields ReadFrom fills.
    /// </summary>
    public StartMissionMessage() {}

    public StartMissionMessage(int missionCode, UserArmy army) {
      this.missionCode = missionCode;
      this.army = army;
    }

    protected override string Class {
      get {
        return "com.calnorex.game.flex.command.combat.StartMissionRemoteCommand";
      }
    }

    protected override JSONObject GetBodyDataJson() {
      JSONObject bodyDataJson = new JSONObject();

      bodyDataJson.Add("mission", missionCode);

      bodyDataJson.Add("selectedArmies", army.GetJSON());

      return bodyDataJson;
    }

    protected override void WriteTo(BinaryWriter writer, int majorVersion) {
      // The int code is written as 32 bits, matching ReadInt32, and must come before the army.
      writer.Write(missionCode);
      this.army.Write(writer);
    }

    protected override void ReadFrom(BinaryReader reader, int majorVersion) {
      this.missionCode = reader.ReadInt32();
      this.army = reader.ReadUserArmy();
    }
  }
}
