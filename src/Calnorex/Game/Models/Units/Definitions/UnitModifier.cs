/*
 * Maps opponent names to OpponentModifier entries for a named modifier, returning an empty
 * modifier for any opponent without an entry.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions {
   public class UnitModifier {
      private readonly Dictionary<string, OpponentModifier> opponentModifiers = new Dictionary<string, OpponentModifier>();

      public UnitModifier(string name) {
         Name = name;
      }

      public string Name{ get; private set; }

      public void AddModifier(OpponentModifier modifier) {
         // Lookups lower-case the name, so an entry is found only when modifier.Opponent is stored
         // in lower case. Adding the same opponent twice throws from Dictionary.Add.
         opponentModifiers.Add(modifier.Opponent, modifier);
      }

      public OpponentModifier GetModifier(UnitModifier type) {
         return GetModifier(type.Name.ToLower());
      }

      public OpponentModifier GetModifier(string name) {
         return opponentModifiers.ContainsKey(name.ToLower()) ? opponentModifiers[name.ToLower()] : OpponentModifier.EmptyMod(name.ToLower());
      }
   }
}
