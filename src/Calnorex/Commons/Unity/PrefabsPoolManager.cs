using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Game.Models.Assets;

namespace Calnorex.Commons.Unity
{
	/// <summary>
	/// The prefab pools by name; a pool is made the first time it is named.
	/// </summary>
	public class PrefabsPoolManager
	{
		private static PrefabsPoolManager instance;

		private readonly Dictionary<string, PrefabPool> pools = new Dictionary<string, PrefabPool>();

		public static PrefabsPoolManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PrefabsPoolManager();
				}
				return instance;
			}
		}

		public GameObject GetPrefabInstance(string poolName, string path, bool poolInstance = true)
		{
			return GetPool(poolName).GetPrefabInstance(path, poolInstance);
		}

		public GameObject GetPrefabInstance(string poolName, string name, GameObject prefab)
		{
			return GetPool(poolName).GetPrefabInstance(name, prefab);
		}

		public void ReleasePrefabInstance(string poolName, GameObject instance)
		{
			GetPool(poolName).ReleasePrefabInstance(instance);
		}

		/// <summary>
		/// Back to the pool the instance came from.
		/// </summary>
		public void ReleasePrefabInstance(PooleablePrefab pooleable)
		{
			GetPool(pooleable.PoolName).ReleasePrefabInstance(pooleable);
		}

		public IEnumerator PreloadPrefab(string poolName, string path, int count = 1)
		{
			return GetPool(poolName).PreloadPrefab(path, count);
		}

		public IEnumerator PreloadPrefabsList(string poolName, List<AssetDefinition> assets)
		{
			return GetPool(poolName).PreloadPrefabsList(assets);
		}

		/// <summary>
		/// Destroys the idle instances of the pool and forgets it.
		/// </summary>
		public void RemovePrefabPool(string poolName)
		{
			PrefabPool pool;
			if (pools.TryGetValue(poolName, out pool))
			{
				RemovePrefabPool(pool);
			}
		}

		public void RemovePrefabPool(PrefabPool pool)
		{
			pool.ClearPool();
			pools.Remove(pool.PoolName);
		}

		/// <summary>
		/// Destroys the idle instances of every pool and forgets them all.
		/// </summary>
		public void Clear()
		{
			foreach (PrefabPool pool in new List<PrefabPool>(pools.Values))
			{
				RemovePrefabPool(pool);
			}
		}

		private PrefabPool GetPool(string poolName)
		{
			PrefabPool pool;
			if (!pools.TryGetValue(poolName, out pool))
			{
				pool = new PrefabPool(poolName);
				pools.Add(poolName, pool);
			}
			return pool;
		}
	}
}
