/*
 * Sets a label's effect (stroke) color to the color that the shared colorMap's chosen Palette
 * holds for colorName.
 */
using UnityEngine;
using Calnorex.Commons.Injection;


namespace Calnorex.Game.View.Skin
{
    public class StrokeResolver : AbstractSkinResolver
    {
		public Palette Palette;

        protected override void DoResolution(UIWidget widget)
        {
			UILabel widgetLabel = (UILabel) widget;
			Color color = GetColor();
			widgetLabel.effectColor = color;
        }
        
        private Color GetColor()
	    {
			ColorMap colorMap = Context.Instance.GetObject<ColorMap> ("colorMap");
			Color color;
			// A missing entry leaves color at default(Color), all zero, which is transparent
			// black.
			colorMap.GetColorPalette(Palette).TryGetValue (colorName, out color);
            return color;
	    }
		
	}
}
