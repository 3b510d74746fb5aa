/*
 * A TaskSettingsParser fixed to read from "Data/task-config"; it adds nothing else.
 */
using Calnorex.Commons.Settings.Parsers;

namespace Calnorex.Game.Settings.Parsers {
   public class GameTaskSettingsParser : TaskSettingsParser {
      public GameTaskSettingsParser() : base("Data/task-config") {
         
      }
   }
}
