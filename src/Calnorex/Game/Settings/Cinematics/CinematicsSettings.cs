/*
 * Stores the cinematic definitions list passed to the constructor; the property can be set only
 * there.
 */
using System.Collections.Generic;

using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Assets;
using Calnorex.Game.Models.Cinematics;

namespace Calnorex.Game.Settings.Cinematics {
   public class CinematicsSettings : ISettings {
      public List<CinematicDefinition> Cinematics { get; private set; }

      public CinematicsSettings(List<CinematicDefinition> cinematics) {
         this.Cinematics = cinematics;
      }
   }
}
