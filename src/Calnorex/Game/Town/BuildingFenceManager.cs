/*
 * Builds and removes a ring of fence prefabs around a building's grid footprint, parented to the
 * target object. CreateFences replaces any existing ring, and the list of spawned fences doubles
 * as the HasFence flag.
 */
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Game.Town
{
    public class BuildingFenceManager
    {
        private GameObject target;

        List<GameObject> fences = null;

        public BuildingFenceManager(GameObject target)
        {
            this.target = target;
        }

        public bool HasFence
        {
            get
            {
                return fences != null;
            }
        }
        
        public void CreateFences(int width, int depth)
        {
            if (HasFence)
            {
                RemoveFences();
            }

            fences = new List<GameObject>();

            float offset = 0.5f;

            // Edges of size X
            for (int x = 0; x < width - 1; x++)
            {
                // Example with width 3 and depth 2: x runs over 0 and 1, placing fences at
                // (0.5,0.5) and (1.5,0.5) unrotated, and at (1.5,1.5) and (2.5,1.5) turned 180
                // degrees.
                CreateFence(x, 0, 0, offset, offset);

                CreateFence(x + 1, depth, 180, offset, -offset);
            }

            // Edges of size Z
            for (int z = 0; z < depth - 1; z++)
            {
                CreateFence(width, z, -90, -offset, offset);

                CreateFence(0, z + 1, 90, offset, offset);
            }
        }

        /// <summary>
        /// The grid cell (x, z) plus the offsets gives the local position, and the fence is then
        /// turned about Y by yRotation degrees.
        /// </summary>
        private void CreateFence(int x, int z, int yRotation, float offsetX, float offsetZ)
        {
            GameObject fence = GameObject.Instantiate(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Town/BuildingFence"));
            UnityUtils.AttachToParent(fence.transform, target.transform);

            fence.transform.localPosition = new Vector3(x + offsetX, 0, z + offsetZ);
            fence.transform.Rotate(new Vector3(0, yRotation, 0));

            fences.Add(fence);
        }

        public void RemoveFences()
        {
            if (fences != null)
            {
                foreach (GameObject fence in fences)
                {
                    GameObject.Destroy(fence);
                }

                // Set back to null so HasFence turns false and a later CreateFences starts a new
                // list.
                fences = null;
            }
        }
    }
}
