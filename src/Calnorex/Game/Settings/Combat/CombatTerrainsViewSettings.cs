/*
 * Bundles the rooms, continents, camera nodes and terrains definitions for the combat view. All
 * four are set together in the constructor and are read-only outside the class. The constructor
 * checks nothing, so a null argument is stored as null.
 */
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Settings.Combat {
   public class CombatTerrainsViewSettings : ISettings {
      public CombatRoomsDefinition RoomsDefinition { get; private set; }
      public CombatContinentsDefinition ContinentsDefinition { get; private set; }
      public CombatCameraNodesDefinition NodesDefinition { get; private set; }
      public CombatTerrainsDefinition TerrainsDefinition { get; private set; }

      public CombatTerrainsViewSettings(CombatRoomsDefinition roomsDefinition,
                                        CombatContinentsDefinition continentsDefinition,
                                        CombatCameraNodesDefinition nodesDefinition,
                                        CombatTerrainsDefinition terrainsDefinition) {
         RoomsDefinition = roomsDefinition;
         ContinentsDefinition = continentsDefinition;
         NodesDefinition = nodesDefinition;
         TerrainsDefinition = terrainsDefinition;
      }
   }
}
