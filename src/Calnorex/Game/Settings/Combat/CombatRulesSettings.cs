/*
 * Maps combat rules ids to definitions. GetCombatRules uses the dictionary indexer, so an unknown
 * id throws KeyNotFoundException rather than returning null.
 */
using System.Collections.Generic;

using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Settings.Combat {
   public class CombatRulesSettings : ISettings {
      private Dictionary<string, CombatRulesDefinition> rulesDefinitions;

      public CombatRulesSettings(Dictionary<string, CombatRulesDefinition> rulesDefinitions) {
         this.rulesDefinitions = rulesDefinitions;
      }

      public CombatRulesDefinition GetCombatRules(string id) {
         return rulesDefinitions[id];
      }
   }
}
