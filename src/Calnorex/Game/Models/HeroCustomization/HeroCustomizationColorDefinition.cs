/*
 * Defines one selectable hero customization color: an id, a name and a type, the color shown in
 * the selector, and separate shader colors for male and female heroes. Empty builds a placeholder.
 */
using System;
using UnityEngine;

namespace Calnorex.Game.Models.HeroCustomization {
    public class HeroCustomizationColorDefinition {

        public HeroCustomizationColorDefinition(int id, string name, HeroCustomizationColorType type, Color selectorColor, Color maleShaderColor, Color femaleShaderColor) {
            this.Id = id;
            this.Name = name;
            this.Type = type;
            this.SelectorColor = selectorColor;
            this.MaleShaderColor = maleShaderColor;
            this.FemaleShaderColor = femaleShaderColor;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public HeroCustomizationColorType Type { get; private set; }
        public Color SelectorColor { get; private set; }
        public Color MaleShaderColor { get; private set; }
        public Color FemaleShaderColor { get; private set; }

        public static HeroCustomizationColorDefinition Empty() {
            // The placeholder uses id -1, the name "none", type None and Color.clear for all three
            // colors.
            return new HeroCustomizationColorDefinition(-1, "none", HeroCustomizationColorType.None, Color.clear, Color.clear, Color.clear);
        }

    }
}
