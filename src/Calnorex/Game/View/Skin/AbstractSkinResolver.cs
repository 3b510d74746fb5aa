using UnityEngine;

namespace Calnorex.Game.View.Skin
{
    /// <summary>
    /// Sits beside a widget that takes the skin colour; <see cref="SkinComponentResolver"/> hands it the
    /// colour and the subclass recolours the widget (sprite name, tint or outline).
    /// </summary>
    public abstract class AbstractSkinResolver : MonoBehaviour
    {
        protected ColorName colorName;

        public void Resolve(ColorName color)
        {
            colorName = color;
            DoResolution(GetComponent<UIWidget>());
        }

        protected abstract void DoResolution(UIWidget widget);
    }
}
