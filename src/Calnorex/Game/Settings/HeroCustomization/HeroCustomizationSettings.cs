/*
 * Holds the skin and hair color tables for hero customization, both keyed by color id.
 */
using System.Collections.Generic;

using Calnorex.Commons.Settings;
using Calnorex.Game.Models.HeroCustomization;

namespace Calnorex.Game.Settings.HeroCustomization {
   public class HeroCustomizationSettings : ISettings {
      public Dictionary<int, HeroCustomizationColorDefinition> SkinColors { get; private set; }
      public Dictionary<int, HeroCustomizationColorDefinition> HairColors { get; private set; }

      public HeroCustomizationSettings(Dictionary<int, HeroCustomizationColorDefinition> skinColors,
                                       Dictionary<int, HeroCustomizationColorDefinition> hairColors) {
         this.SkinColors = skinColors;
         this.HairColors = hairColors;
      }

      /// <summary>
      /// Both getters use the dictionary indexer, so an unknown id throws KeyNotFoundException.
      /// </summary>
      public HeroCustomizationColorDefinition GetSkinColorById(int id) {
         return SkinColors[id];
      }

      public HeroCustomizationColorDefinition GetHairColorById(int id) {
         return HairColors[id];
      }
   }
}
