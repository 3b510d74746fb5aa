/*
 * Keeps two id-keyed tables of wheel definitions, one for slots and one for defaults, each with an
 * existence check and a getter that throws. GetReward looks an id up in both tables. The tables
 * are separate dictionaries, so the same id can appear in each.
 */
using System;
using System.Collections.Generic;

using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Trades;
using Calnorex.Game.Models.Arena.Definitions;

namespace Calnorex.Game.Settings.Arena {
   public class WheelSettings : ISettings {
      private Dictionary<int, WheelSlotDefinition> slotsDefinitions;
      private Dictionary<int, WheelDefaultDefinition> defaultsDefinitions;

      public WheelSettings(Dictionary<int, WheelSlotDefinition> slotsDefinitions,
                           Dictionary<int, WheelDefaultDefinition> defaultsDefinitions) {
         this.slotsDefinitions = slotsDefinitions;
         this.defaultsDefinitions = defaultsDefinitions;
      }

      public IEnumerable<WheelSlotDefinition> GetSlotsDefinitions() {
         return slotsDefinitions.Values;
      }

      public bool ExistsSlotDefinition(int id) {
         return slotsDefinitions.ContainsKey(id);
      }

      public WheelSlotDefinition GetSlotDefinition(int id) {
         WheelSlotDefinition slotDefinition;
         if (slotsDefinitions.TryGetValue(id, out slotDefinition)) {
            return slotDefinition;
         }
         // An unknown id throws, as in GetDefaultDefinition; ExistsSlotDefinition tests an id
         // without an exception.
         throw new Exception("There is no wheel slot definition for the id " + id);
      }

      public IEnumerable<WheelDefaultDefinition> GetDefaultsDefinitions()
      {
         return defaultsDefinitions.Values;
      }

      public bool ExistsDefaultDefinition(int id) {
         return defaultsDefinitions.ContainsKey(id);
      }

      public WheelDefaultDefinition GetDefaultDefinition(int id) {
         WheelDefaultDefinition defaultDefinition;
         if (defaultsDefinitions.TryGetValue(id, out defaultDefinition)) {
            return defaultDefinition;
         }
         throw new Exception("There is no wheel default definition for the id " + id);
      }

      /// <summary>
      /// Returns the reward of the slot definition with the given id,
      /// else the reward of the default definition with that id,
      /// or null if neither exists
      /// </summary>
      public ITradeValue GetReward(int id) {
         // Uses TryGetValue rather than the throwing getters, so a missing id gives null with no
         // exception.
         WheelSlotDefinition slotDefinition;
         if (slotsDefinitions.TryGetValue(id, out slotDefinition)) {
            return slotDefinition.Reward;
         }

         WheelDefaultDefinition defaultDefinition;
         if (defaultsDefinitions.TryGetValue(id, out defaultDefinition)) {
            return defaultDefinition.Reward; 
         }

         return null;
      }
   }
}
