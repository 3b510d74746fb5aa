using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.Unity
{
	/// <summary>
	/// Loads prefabs ahead of their first use: Load makes a hidden instance of each,
	/// UpdateRenderFull shows them so that the next frame draws their materials once, ClearCache
	/// destroys them.
	/// </summary>
	public class PrefabsPreloader
	{
		private readonly List<GameObject> instances = new List<GameObject>();

		public void Load(List<string> paths)
		{
			foreach (string path in paths)
			{
				GameObject prefab = AssetsManager.LoadPrefab<GameObject>(path);
				if (prefab != null)
				{
					GameObject instance = Object.Instantiate(prefab);
					instance.SetActive(false);
					instances.Add(instance);
				}
			}
		}

		public void UpdateRenderFull()
		{
			foreach (GameObject instance in instances)
			{
				instance.SetActive(true);
			}
		}

		public void ClearCache()
		{
			foreach (GameObject instance in instances)
			{
				Object.Destroy(instance);
			}
			instances.Clear();
		}
	}
}
