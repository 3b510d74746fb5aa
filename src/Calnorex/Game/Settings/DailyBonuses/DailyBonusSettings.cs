/*
 * Maps daily bonus grid ids to their definitions, with enumeration, an existence check and a
 * getter.
 */
using System;
using System.Collections.Generic;

using Calnorex.Commons.Settings;
using Calnorex.Game.Models.DailyBonuses.Definitions;

namespace Calnorex.Game.Settings.DailyBonuses {
   public class DailyBonusSettings : ISettings {
      private Dictionary<int, DailyBonusGridDefinition> definitions;

      public DailyBonusSettings(Dictionary<int, DailyBonusGridDefinition> definitions) {
         this.definitions = definitions;
      }

      public IEnumerable<DailyBonusGridDefinition> GetDefinitions() {
         return definitions.Values;
      }

      public bool ExistsDefinition(int id) {
         return definitions.ContainsKey(id);
      }

      public DailyBonusGridDefinition GetDefinition(int id) {
         DailyBonusGridDefinition definition;
         if (definitions.TryGetValue(id, out definition)) {
            return definition;
         }
         // An unknown id throws here; ExistsDefinition tests an id without an exception.
         throw new Exception("There is no daily bonus grid definition for the id " + id);
      }
   }
}
