using UnityEngine;

namespace Calnorex.Game.View.Skin
{
    /// <summary>
    /// A widget that takes the skin colour: resolving it hands the colour to its widget.
    /// </summary>
    public abstract class AbstractSkinResolver : MonoBehaviour
    {
        protected ColorName colorName;

        public void Resolve(ColorName colorName)
        {
            this.colorName = colorName;
            DoResolution(GetComponent<UIWidget>());
        }

        protected abstract void DoResolution(UIWidget widget);
    }
}
