using UnityEngine;

namespace Calnorex.Game.Models.Assets
{
    /// <summary>
    /// The object under which the prefab pools keep their idle instances; it lives across scenes
    /// and is made on first use.
    /// </summary>
    public class PrefabsPoolRoot : MonoBehaviour
    {
        private static PrefabsPoolRoot instance;

        public static PrefabsPoolRoot Instance
        {
            get
            {
                if (instance == null)
                {
                    var root = new GameObject("PrefabsPoolRoot");
                    DontDestroyOnLoad(root);
                    root.SetActive(false);
                    instance = root.AddComponent<PrefabsPoolRoot>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Inactive, so that pooled instances stay hidden and idle.
        /// </summary>
        public Transform Container
        {
            get { return transform; }
        }
    }
}
