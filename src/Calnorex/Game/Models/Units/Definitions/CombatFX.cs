/*
 * Pairs an optional unit code with a prefab path for a combat effect.
 */
namespace Calnorex.Game.Models.Units.Definitions {
   public class CombatFX {
      public CombatFX(int? unitCode, string prefabPath) {
         UnitCode = unitCode;
         PrefabPath = prefabPath;
      }

      public int? UnitCode { get; private set; }
      public string PrefabPath { get; private set; }

      public override string ToString() {
         // Writes the word null for a missing code, where plain concatenation of an empty int?
         // would add nothing.
         return "[CombatFX>> UnitCode: " + (UnitCode == null ? "null" : UnitCode.Value.ToString()) + " PrefabPath: " + PrefabPath + "]";
      }

   }
}
