/*
 * Re-skins a sprite for the resolver's colorName by swapping a "Red" or "Blue" token in its sprite
 * name for colorName's text.
 */
using UnityEngine;
using System;

namespace Calnorex.Game.View.Skin
{
    public class SpriteResolver : AbstractSkinResolver
    {
        protected override void DoResolution(UIWidget widget)
        {
            UISprite sprite = (UISprite) widget;
            string name = sprite.spriteName;
            // "Red" is checked first, so a name holding both only has its "Red" tokens swapped;
            // e.g. "btnRed" with Blue becomes "btnBlue".
            if (name.Contains("Red"))
            {
                name = name.Replace("Red", colorName.ToString());
            }
            else if (name.Contains("Blue"))
            {
                name = name.Replace("Blue", colorName.ToString());
            }

            // The sprite name is set only when it changed.
            if (name != sprite.spriteName)
            {
                sprite.spriteName = name;
            }
        }
    }
}
