using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.View.Skin
{
    /// <summary>
    /// The colours of each palette by skin colour name (context object "colorMap"). A palette with no
    /// colours given is empty, so its resolvers find no colour.
    /// </summary>
    public class ColorMap
    {
        private readonly Dictionary<Palette, Dictionary<ColorName, Color>> palettes = new Dictionary<Palette, Dictionary<ColorName, Color>>();

        public Dictionary<ColorName, Color> GetColorPalette(Palette palette)
        {
            Dictionary<ColorName, Color> colors;
            if (!palettes.TryGetValue(palette, out colors))
            {
                colors = new Dictionary<ColorName, Color>();
                palettes[palette] = colors;
            }
            return colors;
        }
    }
}
