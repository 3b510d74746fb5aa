using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Assets;

namespace Calnorex.Commons.Unity
{
	/// <summary>
	/// Per-pool store of idle instances keyed by prefab path or name; instances handed out are
	/// removed from their list and only come back through ReleasePrefabInstance.
	/// </summary>
	public class PrefabPool
	{
		private Transform poolParent = null;
		private Dictionary<string, List<PooleablePrefab>> prefabsPool = new Dictionary<string, List<PooleablePrefab>>();

		public PrefabPool(string poolName)
		{
			this.PoolName = poolName;
		}

		public string PoolName { get; protected set; }

		/// <summary>
		/// Lazily finds or creates this pool's container under the shared root; stays null while
		/// the root has no container, so it is retried on every access.
		/// </summary>
		private Transform prefabsPoolParent
		{
			get
			{
				if (this.poolParent == null)
				{
					Transform defaultParent = PrefabsPoolRoot.Instance.Container;
					this.poolParent = this.CreatePoolTransform(defaultParent);
				}
				
				return this.poolParent;
			}
		}

        /// <summary>
		/// Creates a new root transform for this pool if it doesn't exists.
		/// </summary>
		/// <returns>The old transform or the created one.</returns>
        /// <param name="defaultParent">Default parent for the new transform.</param>
        private Transform CreatePoolTransform(Transform defaultParent)
        {
            // Without a root container there is nowhere to park instances; callers treat null as
            // "cannot pool".
            if (defaultParent == null)
            {
                return null;
            }

            // Reuses an existing child with the same name, so two pools sharing a name share one
            // container; a child of the root only, not one of another pool's idle instances.
            Transform found = defaultParent.Find(this.PoolName);
            GameObject poolGO = found == null ? null : found.gameObject;
            if (poolGO == null)
            {
                poolGO = new GameObject();
                poolGO.name = this.PoolName;
                UnityUtils.AttachToParent(poolGO.transform, defaultParent);
            }

            return poolGO.transform;
        }

		/// <summary>
		/// Retrieves an instance from the pool or creates a new one.
		/// </summary>
		/// <returns>The prefab instance.</returns>
		/// <param name="path">Resource path of the prefab.</param>
		/// <param name="poolInstance">If set to <c>true</c> instance will be pooled.</param>
		public GameObject GetPrefabInstance(string path, bool poolInstance = true)
		{
			GameObject instance = null;

            if (this.prefabsPool.ContainsKey(path) && this.prefabsPool[path] != null && this.prefabsPool[path].Count > 0)
			{
				PooleablePrefab pooled = this.prefabsPool[path][0];
				instance = pooled != null ? pooled.gameObject : null;
				// A destroyed Unity object compares equal to null; the stale entry is still
				// removed below and a fresh instance is created instead.
				if (instance == null)
				{
					Debug.LogWarningFormat("Asset {0} was incorrectly removed", path);
					instance = null;
				}

				// Takes from the front of the list, so idle instances are reused in release order.
				this.prefabsPool[path].RemoveAt(0);
			}

			if (instance == null)
			{
				instance = this.CreatePrefabInstance(path, poolInstance);
			}

			return instance;
		}

		public GameObject GetPrefabInstance(string name, GameObject prefab)
		{
			PooleablePrefab instance = null;

            if (this.prefabsPool.ContainsKey(name) && this.prefabsPool[name] != null && this.prefabsPool[name].Count > 0)
			{
				instance = this.prefabsPool[name][0];
                // Checks both the component and its object because either may have been destroyed
                // while idle.
                if (instance == null || instance.gameObject == null)
				{
					Debug.LogWarningFormat("Asset {0} was incorrectly removed", name);
					instance = null;
				}

				this.prefabsPool[name].RemoveAt(0);
			}

			if (instance == null)
			{
				GameObject instanceGO = GameObject.Instantiate(prefab);
				UnityUtils.AttachToParent(instanceGO.transform, this.prefabsPoolParent);
				instance = instanceGO.GetComponent<PooleablePrefab>();
				if (instance == null)
				{
	                instance = instanceGO.AddComponent<PooleablePrefab>();
				}
				// The name becomes the pool key, so releasing this instance files it under the
				// same list it is taken from.
				instance.Init(this.PoolName, name);
			}

			return instance.gameObject;
		}

		private GameObject CreatePrefabInstance(string path, bool poolInstance)
		{
			GameObject instance;
            // An idle instance that is still alive is cloned when one exists, avoiding another load
            // through the asset manager.
            if (this.prefabsPool.ContainsKey(path) && this.prefabsPool[path] != null && this.prefabsPool[path].Count > 0 && this.prefabsPool[path][0] != null)
			{
				instance = GameObject.Instantiate(this.prefabsPool[path][0].gameObject);
			}
			else
			{
				instance = GameObject.Instantiate<GameObject>(AssetsManager.LoadPrefab<GameObject>(path));
			}

			

			if (poolInstance)
			{
				// Strips the "(Clone)" suffix Unity appends, so container children keep the
				// prefab's name.
				instance.name = instance.name.Replace("(Clone)", string.Empty);
				UnityUtils.AttachToParent(instance.transform, this.prefabsPoolParent);

				PooleablePrefab pooleable = instance.GetComponent<PooleablePrefab>();
				if (pooleable == null)
				{
					pooleable = instance.AddComponent<PooleablePrefab>();
				}
				// Only pooled instances get a PooleablePrefab; with poolInstance false the object
				// cannot be released back later.
				pooleable.Init(this.PoolName, path);
			}

			return instance;
		}

        /// <summary>
		/// Disables the prefab instance and sets its parent to this pool's parent.
		/// </summary>
		/// <param name="instance">The instace to release.</param>
        public void ReleasePrefabInstance(GameObject instance)
        {
            PooleablePrefab pooleable = instance.GetComponent<PooleablePrefab>();
            if (pooleable == null)
            {
                Debug.LogErrorFormat("Trying to pool a non pooleable object: {0}", instance.name);
                return;
            }

            this.ReleasePrefabInstance(pooleable);
        }

		/// <summary>
		/// Disables the prefab instance and sets its parent to this pool's parent.
		/// </summary>
		/// <param name="pooleable">The instance to release.</param>
		public void ReleasePrefabInstance(PooleablePrefab pooleable)
		{
			// Instances are listed only if they could be reparented; otherwise they were
			// destroyed.
			if (this.MovePrefabInstanceToDefaultParent(pooleable))
			{
				this.AddPooleableToList(pooleable);
			}
		}

		private void AddPooleableToList(PooleablePrefab pooleable)
		{
			// Nothing stops the same instance from being added twice, so releasing it twice makes
			// it handed out twice.
			if (!this.prefabsPool.ContainsKey(pooleable.Path))
			{
				this.prefabsPool.Add(pooleable.Path, new List<PooleablePrefab>());
			}

			this.prefabsPool[pooleable.Path].Add(pooleable);
		}

		private bool MovePrefabInstanceToDefaultParent(PooleablePrefab pooleable)
		{
			if (this.prefabsPoolParent != null)
			{
				UnityUtils.AttachToParent(pooleable.transform, this.prefabsPoolParent);
				return true;
			}
			else
			{
				this.DestroyInstance(pooleable);
				return false;
			}
		}

		private void DestroyInstance(PooleablePrefab pooleable)
		{
			if (pooleable.gameObject == null)
			{
				Debug.LogWarningFormat("GameObject already destroyed: {0}", pooleable.Path);
			}
			else
			{
                GameObject.Destroy(pooleable.gameObject);
			}
		}

		/// <summary>
		/// Removes the prefab asset from the pool.
		/// </summary>
		/// <param name="path">Resource name of the prefab.</param>
		public void RemovePrefabsPool(string path)
		{
			if (this.prefabsPool.ContainsKey(path))
			{
				// Only idle instances are destroyed; instances currently handed out are untouched.
				foreach (PooleablePrefab instance in this.prefabsPool[path])
				{
					this.DestroyInstance(instance);
				}
				this.prefabsPool.Remove(path);
			}
		}

		public void RemovePool()
		{
            PrefabsPoolManager.Instance.RemovePrefabPool(this);
		}

		/// <summary>
		/// Clears the pool.
		/// </summary>
		public void ClearPool()
		{
			foreach (List<PooleablePrefab> instanceList in this.prefabsPool.Values)
			{
				foreach (PooleablePrefab instance in instanceList)
				{
					this.DestroyInstance(instance);
				}
			}

			this.prefabsPool.Clear();
		}

		private void RemoveFromManager()
		{
            PrefabsPoolManager.Instance.RemovePrefabPool(this);
		}

		public IEnumerator PreloadPrefab(string path, int count = 1)
		{
			// Counts toward a total of idle instances: with count 5 and 3 idle, only 2 are
			// created; count zero or below creates none.
			int missingInstances = count;
            if (this.prefabsPool.ContainsKey(path) && this.prefabsPool[path] != null && this.prefabsPool[path].Count > 0)
			{
				missingInstances -= this.prefabsPool[path].Count;
			}

			while (missingInstances > 0)
			{
				missingInstances--;
				GameObject instanceGO = CreatePrefabInstance(path, true);
				PooleablePrefab pooleable = instanceGO.GetComponent<PooleablePrefab>();
				this.AddPooleableToList(pooleable);

				// Yields after each instance so a coroutine runner can spread creation over
				// frames.
				yield return pooleable;
			}
		}

		public IEnumerator PreloadPrefabsList(Dictionary<string, int> prefabsList)
		{
			foreach (string path in prefabsList.Keys)
			{
				// Yields the nested enumerator; whether it is run depends on the caller, as with
				// Unity's StartCoroutine.
				yield return this.PreloadPrefab(path, prefabsList[path]);
			}
		}

		public IEnumerator PreloadPrefabsList(List<string> prefabsList)
		{
			foreach (string path in prefabsList)
			{
				yield return this.PreloadPrefab(path, 1);
			}
		}

		public IEnumerator PreloadPrefabsList(List<AssetDefinition> assets)
		{
			foreach (AssetDefinition asset in assets)
			{
				// Entries with zero or negative Instances are skipped.
				if (asset.Instances > 0)
				{
					yield return this.PreloadPrefab(asset.PrefabPath, asset.Instances);
				}
			}
		}
	}
}
