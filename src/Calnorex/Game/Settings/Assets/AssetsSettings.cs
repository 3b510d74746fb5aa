/*
 * Stores the asset definitions list passed to the constructor; the property can be set only there.
 */
using System.Collections.Generic;

using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Assets;

namespace Calnorex.Game.Settings.Assets {
   public class AssetsSettings : ISettings {
      public List<AssetDefinition> AssetDefinitions { get; private set; }

      public AssetsSettings(List<AssetDefinition> assetDefinitions) {
         this.AssetDefinitions = assetDefinitions;
      }
   }
}
