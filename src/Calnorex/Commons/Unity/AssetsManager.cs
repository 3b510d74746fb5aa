/*
 * A static facade over one asset manager. Most calls forward to a single MobileAssetsManager that
 * is created on first use. Load goes straight to Unity's Resources instead. Bundle registration,
 * prefab and pooled loading, async loads and bundle clearing all go through the shared instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.Unity
{
    public class AssetsManager
    {
        /// <summary>
        /// Created on the first access of Instance and reused after that; nothing here resets it.
        /// </summary>
        static AssetsManagerBase instance = null;

        static private AssetsManagerBase Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MobileAssetsManager();
                }
                return instance;
            }
        }

		/// <summary>
		/// Loads from the Resources folder by a path without extension.
		/// </summary>
		public static T Load<T>(string path) where T : UnityEngine.Object
		{
			// Bypasses the instance, so bundles passed to RegisterBundle are not consulted here.
			return Resources.Load<T>(path);
		}

		public static UnityEngine.Object Load2(string path)
		{
			return Instance.Load2(path);
		}
    
		public static void ClearBundles()
		{
			Instance.ClearBundles();
		}


    	static private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    	public static void RegisterBundle(string name, AssetBundle bundle)
    	{
    		Instance.RegisterBundle(name, bundle);
    	}



		public static T LoadPrefab<T>(string path) where T : UnityEngine.Object
		{
			return Instance.LoadPrefab<T>(path);
		}

		public static int loadCounter = 0;
		public static T Load2<T>(string path) where T : UnityEngine.Object
		{
			return Instance.Load2<T>(path);
		}

		public static T GetFromPool<T>(string path) where T : UnityEngine.Object
		{
			return Instance.GetFromPool<T>(path);
		}

		public static AsyncOperation LoadAsync<T>(string path) where T : UnityEngine.Object
		{
			return Instance.LoadAsync<T>(path);
		}

		/// <summary>
		/// poolName and poolInstance are passed through unchanged; the instance decides how pooling
		/// uses them.
		/// </summary>
		public static GameObject GetPrefabInstance(string poolName, string path, bool poolInstance = true)
		{
			return Instance.GetPrefabInstance(poolName, path, poolInstance);
		}

		public static GameObject GetPrefabInstance(string poolName, string name, GameObject prefab)
		{
			return Instance.GetPrefabInstance(poolName, name, prefab);
		}

    }
}
