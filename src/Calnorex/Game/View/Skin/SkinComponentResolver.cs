using UnityEngine;

namespace Calnorex.Game.View.Skin
{
    /// <summary>
    /// Skins an object: every <see cref="AbstractSkinResolver"/> on it and under it, active or not, takes
    /// the colour.
    /// </summary>
    public class SkinComponentResolver : MonoBehaviour
    {
        public void Resolve(ColorName color, GameObject skinnable)
        {
            foreach (AbstractSkinResolver resolver in skinnable.GetComponentsInChildren<AbstractSkinResolver>(true))
            {
                resolver.Resolve(color);
            }
        }

        public void Resolve(ColorName color, Component skinnable)
        {
            Resolve(color, skinnable.gameObject);
        }
    }
}
