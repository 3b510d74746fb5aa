/*
 * Requests the bundles data URL once per process and only logs the response text or the error. The
 * static done flag is shared by every instance. Once one run finishes, whether or not the request
 * failed, later instances are built with Weight 0 and their Update ends at once.
 */
using System.Collections;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Web;
using System.Collections.Generic;
using Calnorex.Commons.Loading;

namespace Calnorex.Game.Loading
{
    public class GameBundlesConfigLoadingTask : BaseLoadingTask
    {
        protected static bool done = false;

        public GameBundlesConfigLoadingTask(float weight) : base(weight)
        {
            if (done)
            {
                Weight = 0;
            }
        }
        public override IEnumerator Update()
        {
            if (done)
                yield break;

            var url = ProfileSettings.BundlesDataUrl;
            log.InfoFormat("Get Bundles data from {0}", url);

            IHttp http = HttpFactory.CreateGet(url);

            http.Send();
            while (!http.isDone)
            {
                yield return null;
            }
            if (string.IsNullOrEmpty(http.error))
            {
                log.InfoFormat("Bundles data response: {0}", http.text);
            }
            else
            {
                log.ErrorFormat("Could not get bundles data: {0}", http.error);
            }
            done = true;
        }
    }
}
