/*
 * Loads assets by path, asking the shared asset pool first, keyed by the path's last segment, and
 * then the subclass's LoadAsset, which can search registered AssetBundles or Resources.
 * ClearBundles unloads and forgets every registered bundle, and async loads return Unity
 * operations for the caller to poll.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Unity
{
	public abstract class AssetsManagerBase
	{
		protected Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
	    protected string[] BundlesNames = ProfileSettings.BundleNames;

		public abstract AsyncOperation LoadAsync<T>(string path) where T : Object;

		protected AssetsManagerBase(){
		}

	    public Object Load2(string path)
	    {
	        return Load2<Object>(path);
	    }

		public void ClearBundles()
		{
			foreach(var bundle in bundles.Values)
			{
				if(bundle != null)
                {
					// Unload(false) keeps assets already loaded from the bundle alive.
					bundle.Unload(false);
                }
			}

			bundles.Clear();
		}

		public void RegisterBundle(string name, AssetBundle bundle)
		{
			// Registering the same name again replaces its entry.
			bundles[name] = bundle;
		}

		public T LoadPrefab<T>(string path) where T : UnityEngine.Object
		{
            // LoadPrefab("UI/Button") asks for "UI/Button.prefab", and the Resources fallback
            // strips that extension again.
            return Load2<T>(path+".prefab");
		}

		public T Load2<T>(string path) where T : Object
		{
			T result = GetFromPool<T>(path);

			if(result == null)
			{
                result = LoadAsset<T>(path);
			}

			return result;
		}

		public T GetFromPool<T>(string path) where T : Object
		{
			if ( AssetsPool.Instance != null )
			{
				// For "UI/Icons/star.png" the pool is asked for "star.png", so files with the same
				// name in different folders share one key.
				string[] parts = path.Split( '/' );

				return AssetsPool.Instance.GetAsset<T>( parts[ parts.Length - 1 ] );
			}

			return null;
		}

	    public GameObject GetPrefabInstance(string poolName, string name, GameObject prefab)
	    {
	        return  PrefabsPoolManager.Instance.GetPrefabInstance(poolName, name, prefab);
	    }

	    public GameObject GetPrefabInstance(string poolName, string path, bool poolInstance)
	    {
	        return PrefabsPoolManager.Instance.GetPrefabInstance(poolName, path, poolInstance);
        }

        protected T LoadFromBundle<T>(string path) where T : Object
		{
			foreach(var bundle in bundles)
			{
				Object res = bundle.Value.LoadAsset<Object>(path);
				
				if(res != null)
				{
                    // Component types are loaded as a GameObject and the component is taken from
                    // it. The first bundle that holds the path decides the result, even when that
                    // result is null.
                    if (typeof(Component).IsAssignableFrom(typeof(T)))
                    {
                        if (res is GameObject)
                        {
                            var comp = ((GameObject)res).GetComponent<T>();

                            return comp;
                        }

                        return null;
                    }

                    return res as T;
				}
			}
	        return null;
		}

		protected T LoadFromResources<T>(string path) where T : Object
		{
			return Resources.Load<T>(path);
		}


		protected AssetBundleRequest LoadFromBundleAsync<T>(string path) where T : Object
		{
			foreach(var bundle in bundles)
			{
				Debug.LogFormat("Loading assync bundle: {0}",  path);
				// Paths are looked up as Assets/BundleAssets/<bundle name>/<path>, so callers pass
				// paths relative to a bundle folder.
				string assetPath = "Assets/BundleAssets/" + bundle.Value.name + "/" + path;
				if(!bundle.Value.Contains(assetPath))
					continue;
				var assetBundleRequest = bundle.Value.LoadAssetAsync<Object>(assetPath);


				if(assetBundleRequest != null)
					return assetBundleRequest;
			}
			return null;
		}
		
		protected ResourceRequest LoadFromResourcesAsync<T>(string path) where T : Object
		{
			string ext =  System.IO.Path.GetExtension(path);
			// Resources paths carry no extension, so "Icons/star.png" becomes "Icons/star".
			string pathRes = path.Substring(0, path.Length - ext.Length);

            return Resources.LoadAsync<T>(pathRes);
		}

		protected abstract T LoadAsset<T>(string path) where T : Object;
	}
}
