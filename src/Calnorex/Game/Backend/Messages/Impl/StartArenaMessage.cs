/*
 * Holds a deferred backend message that starts an arena match against an opponent with a chosen
 * army. The JSON body goes to the named remote command. WriteTo and ReadFrom store and restore the
 * fields in the same order.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
  using System.IO;

  using UnityEngine;

  using Calnorex.Commons.Backend.Messages;
  using Calnorex.Commons.Utils.IO;
  using Calnorex.Commons.Utils.Json;

  using Calnorex.Game.Models.Armies;

  public class StartArenaMessage : DeferredMessage {
    private long opponentId;
    private UserArmy army;

    /// <summary>
    /// Parameterless form, whose fields ReadFrom fills.
    /// </summary>
    public StartArenaMessage() {}

    public StartArenaMessage(long opponentId, UserArmy army) {
      this.opponentId = opponentId;
      this.army = army;
    }

    protected override string Class {
      get {
        return "com.calnorex.game.flex.command.multiplayer.StartMultiplayerRemoteCommand";
      }
    }

    protected override JSONObject GetBodyDataJson() {
      JSONObject bodyDataJson = new JSONObject();
      bodyDataJson.Add("opponentId", opponentId);

      bodyDataJson.Add("selectedArmies", army.GetJSON());

      return bodyDataJson;
    }

    protected override void WriteTo(BinaryWriter writer, int majorVersion) {
      // The id is written as 64 bits and read back with ReadInt64 before the army, in the same
      // order.
      writer.Write(opponentId);
      this.army.Write(writer);
    }

    protected override void ReadFrom(BinaryReader reader, int majorVersion) {
      this.opponentId = reader.ReadInt64();
      this.army = reader.ReadUserArmy();
    }
  }
}
