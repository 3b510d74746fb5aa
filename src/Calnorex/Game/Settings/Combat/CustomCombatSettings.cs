using System;
using System.Collections.Generic;

using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Settings.Combat {
   /// <summary>
   /// Custom combats are looked up by name after lowercasing.
   /// </summary>
   public class CustomCombatSettings : ISettings {
      private Dictionary<string, CustomCombatDefinition> combatDefinitions;

      public CustomCombatSettings(Dictionary<string, CustomCombatDefinition> combatDefinitions) {
         this.combatDefinitions = combatDefinitions;
      }

      /// <summary>
      /// Get custom combat by name
      /// </summary>
      /// <param name="name">Name of the custom combat</param>
      /// <returns>Custom combat or null if not exit</returns>
      public CustomCombatDefinition GetCustomCombat(string name) {
         // The name is lowercased, so keys must be stored lowercase to be found. A null name
         // throws.
         CustomCombatDefinition customCombatDefinition = null;
         return combatDefinitions.TryGetValue(name.ToLower(), out customCombatDefinition) ? customCombatDefinition : null;
      }
   }
}
