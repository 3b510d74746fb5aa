/*
 * Tints a whole widget with the color the shared colorMap's chosen Palette holds for colorName. If
 * the palette lacks that entry, default(Color) is used, which is transparent black.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Game.View.Skin;


public class SpriteTintResolver : AbstractSkinResolver
{
	public Palette Palette;

    protected override void DoResolution(UIWidget widget)
    {
		Color color = GetColor();
		widget.color = color;
    }
    
    private Color GetColor()
    {
		ColorMap colorMap = Context.Instance.GetObject<ColorMap> ("colorMap");
		Color color;
		colorMap.GetColorPalette(Palette).TryGetValue (colorName, out color);
        return color;
    }
	
}
