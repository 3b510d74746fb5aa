using System;
using System.Collections;
using System.Net;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Calnorex.Commons.Bundles
{
    /// <summary>
    /// Handles the request for a bundle to the server 
    /// </summary>
    public class BundleLoader : IBundleLoader
    {
        /// <summary>
        /// Gets the name of the bundle.
        /// </summary>
        /// <value>
        /// The name of the bundle.
        /// </value>
        public string Name { get; private set;}

        /// <summary>
        /// Gets the URL for the asset bundle.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url { get; private set;}

        /// <summary>
        /// Gets the version for the asset bundle.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public int Version{get; private set;}

        /// <summary>
        /// Gets the error if there any.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public string Error{get;private set;}    

        /// <summary>
        /// Gets the loaded asset bundle.
        /// </summary>
        /// <value>
        /// The bundle.
        /// </value>
        public AssetBundle Bundle{get; private set;}

        WWW loader;

        /// <summary>
        /// Gets the progress fo the bundle loading.
        /// </summary>
        /// <value>
        /// The progress.
        /// </value>
        public float Progress {
            // Reports 1 when no download is running, both before Download starts and after it
            // finishes.
            get { return (loader == null) ? 1 : loader.progress;}
        }

        /// <summary>
        /// Downloaded in M.
        /// </summary>
        /// <value>The downloaded in M.</value>
        public float DownloadedInMB {
            get {
                // An estimate: the total from the HEAD request scaled by progress; it stays 0 if
                // the size lookup failed.
                return loader != null ? TotalDownloadInMB * loader.progress : 0;
            }
        }

        private float bundleSize;

        /// <summary>
        /// Total download in MB.
        /// </summary>
        /// <value>The total download in M.</value>
        public float TotalDownloadInMB {
            get { return bundleSize;}
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Calnorex.Commons.Bundles.BundleLoader"/> class.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="version">Version.</param>
        public BundleLoader(string url, int version)
        {
            Url = url;
            Version = version;
            //get the Name from the url, the last part of it without the suffix -version.unity3d
            string name = Url.Split('/')[Url.Split('/').Length - 1].Split('.')[0];
            // Throws if the file name has no dash, because LastIndexOf returns -1.
            name = name.Substring(0, name.LastIndexOf('-'));
            Name = name;
        }
        
        /// <summary>
        /// Reads Content-Length with a HEAD request and a 5000 ms timeout; on any failure it logs
        /// and returns 0.
        /// </summary>
        private float GetSize()
        {
            // Clears any earlier error before the lookup.
            this.Error = null;
            float size = 0f;
            try
            {
                var webRequest = System.Net.WebRequest.Create (Url);
                webRequest.Timeout = 5000;
                webRequest.Method = "HEAD";
                using (var webResponse = webRequest.GetResponse ())
                {
                    var fileSize = webResponse.ContentLength;
                    if(float.TryParse(fileSize.ToString(), out size))
                    {
                        // Decimal megabytes: 2,500,000 bytes give 2.5.
                        size = size / 1000000;    
                    }
                }
            }
            catch(Exception)
            {
                Debug.Log("Error getting bundle size.");
            }
            return size;
        }
        
        /// <summary>
        /// Download the asset bundle from the server.
        /// </summary>
        public IEnumerator Download()
        {
            Debug.LogFormat("Download bundle version {1} from: {0} ", Url, Version);
            Error = null;
            using (loader = WWW.LoadFromCacheOrDownload(Url, Version))
            {
                // The size is fetched only once; a 0 result, from failure or an empty body, is
                // retried on the next Download.
                if(bundleSize == 0)
                {
                    bundleSize = GetSize();
                }
                // Also leaves the loop on error, not only on completion, so a failed download ends
                // the coroutine.
                while(!loader.isDone && loader.error == null)
                {
                    yield return null;
                }
                
                Debug.LogFormat("Download Finished bundle version {1} from: {0} - error: {2}", Url, Version,loader.error);
                
                if(loader.error == null)
                {
                    Bundle = loader.assetBundle;
                }
                else
                {
                    Error = loader.error;
                }
            }
            // Clears the loader after disposal so Progress reports 1 and DownloadedInMB reports 0.
            loader = null;
        }

        /// <summary>
        /// Set the error.
        /// </summary>
        public void TimeOut()
        {
            // Only records the error; a running download is not stopped here.
            Error = "timeout";
        }
    }
}
