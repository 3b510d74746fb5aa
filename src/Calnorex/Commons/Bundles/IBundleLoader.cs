/*
 * Describes one asset bundle download with its name, URL, version, size and progress figures, and
 * the resulting bundle or error text; Download is driven as a coroutine.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

namespace Calnorex.Commons.Bundles
{
    public interface IBundleLoader
    {
        string Name { get; }

        string Url { get; }

        int Version { get; }

        string Error { get; }

        AssetBundle Bundle { get; }

        float DownloadedInMB { get; }

        float TotalDownloadInMB { get; }


        float Progress { get; }

        IEnumerator Download();

        void TimeOut();
    }
}
