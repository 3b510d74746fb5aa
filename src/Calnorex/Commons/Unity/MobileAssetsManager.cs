/*
 * Loads assets on mobile by searching under each bundle name from the profile settings, then
 * Resources, and logs an error when neither has the asset.
 */
using UnityEngine;
using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Unity
{
	public class MobileAssetsManager : AssetsManagerBase
	{
		public MobileAssetsManager() : base()
		{
		}

		public override AsyncOperation LoadAsync<T>(string path)
		{
			var assetBundleRequest = LoadFromBundleAsync<T>(path);

			// The bundle request is used while it is pending or when its finished load produced an
			// asset; otherwise the load falls back to Resources.
			if (assetBundleRequest is AssetBundleRequest && (!assetBundleRequest.isDone || ((AssetBundleRequest) assetBundleRequest).asset != null))
				return assetBundleRequest;
            assetBundleRequest = null;
			return LoadFromResourcesAsync<T>(path);
		}
		
		protected override T LoadAsset<T>( string path )
		{
            var baseLocation = "Assets/BundleAssets/";

		    // Rereads the profile's bundle names on every load, so changes to them apply without
		    // creating a new manager.
		    BundlesNames = ProfileSettings.BundleNames;
            T result = null;
            for (int i = 0; BundlesNames != null && i < BundlesNames.Length && result == null; i++)
            {
                // LoadFromBundle tries every registered bundle, so with names A and B, the path
                // under A is tried in each bundle before the path under B.
                result = LoadFromBundle<T>(baseLocation + BundlesNames[i] + "/" + path);
			}

			if(result == null)
            {
				string ext =  System.IO.Path.GetExtension(path);
				string pathRes = path.Substring(0, path.Length - ext.Length);

				result = LoadFromResources<T>(pathRes);
			}

			if(result == null)
            {
				Debug.LogErrorFormat("TestWarning - Asset not found: {0}", path);
            }

			return result;
        }
	}
}
