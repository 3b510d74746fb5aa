using UnityEngine;

namespace Calnorex.Commons.Utils.Web
{
	public static class HttpUtil
	{
		public static bool HasInternet()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		/// <summary>
		/// True on a local network (Wi-Fi), where downloads cost the player nothing.
		/// </summary>
		public static bool ReachableViaLocalAreaNetwork()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void OpenUrl(string url)
		{
			Application.OpenURL(url);
		}
	}
}
