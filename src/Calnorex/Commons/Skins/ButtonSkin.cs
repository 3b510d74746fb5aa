/*
 * Describes how a button is restyled from a prefab. The constructor stores the identifying fields
 * and immediately loads the prefab named by SkinName, and Skin copies the prefab's button, tweener
 * and button-scale components onto a target object. When SkinName is null or empty, no prefab is
 * loaded and Skin leaves the object unchanged.
 */
namespace Calnorex.Commons.Skins
{
    using UnityEngine;
    using Calnorex.Commons.Unity;
    using Calnorex.Commons.Utils.Unity;

    public class ButtonSkin : ISkin
    {
        public ButtonSkin(string id, string type, string parent, string skinName, int tapSound)
        {
            Id = id;
            Type = type;
            Parent = parent;
            SkinName = skinName;
            TapSound = tapSound;
            LoadPrefab();
        }

        public string Id { get; protected set; }

        public string Type { get; protected set; }

        public string Parent { get; protected set; }

        public string SkinName { get; protected set; }

        public int TapSound { get; protected set; }

        public void Skin(GameObject go)
        {
            if (skinPrefab != null)
            {
                AttachVisualComponents(go);
            }
        }

        private void LoadPrefab()
        {
            if (!string.IsNullOrEmpty(SkinName))
            {
                skinPrefab = AssetsManager.Load2<Transform>("Skins/" + SkinName + ".prefab");
            }
        }

        /// <summary>
        /// The copied button keeps the target's own tween target and click handlers. The target's
        /// original button is destroyed whether or not the prefab has one, and the existing
        /// tweeners and button-scale components are replaced by clones of the prefab's.
        /// </summary>
        private void AttachVisualComponents(GameObject go)
        {
            var prefabButton = skinPrefab.GetComponent<UIButton>();
            var goButton = go.GetComponent<UIButton>();
            if (prefabButton != null)
            {
                var button = UnityUtils.CopyComponent(prefabButton, go);
                button.tweenTarget = goButton.tweenTarget;
                button.onClick = goButton.onClick;
            }
            Object.Destroy(goButton);

            UnityUtils.RemoveComponents<UITweener>(go);
            UnityUtils.CloneComponents(skinPrefab.GetComponents<UITweener>(), go);

            UnityUtils.RemoveComponents<UIButtonScale>(go);
            UnityUtils.CloneComponents(skinPrefab.GetComponents<UIButtonScale>(), go);
        }

        protected Transform skinPrefab;
    }
}
