using UnityEngine;

namespace Calnorex.Game.View.Skin
{
    /// <summary>
    /// Skins an object: every skin resolver on it and under it, shown or not, takes the colour.
    /// </summary>
    public class SkinComponentResolver : MonoBehaviour
    {
        public void Resolve(ColorName colorName, GameObject target)
        {
            foreach (AbstractSkinResolver resolver in target.GetComponentsInChildren<AbstractSkinResolver>(true))
            {
                resolver.Resolve(colorName);
            }
        }

        public void Resolve(ColorName colorName, Component target)
        {
            Resolve(colorName, target.gameObject);
        }
    }
}
