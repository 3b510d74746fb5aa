using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;

namespace Calnorex.Commons.Services.Authentication
{
    /// <summary>
    /// A call to the account server (ProfileSettings.VgnBaseUrl): a form posted to
    /// VgnBaseUrl/method, answered with a JSON object, or with {"errorCode", "errorMessage"}
    /// when the server refuses it.
    /// </summary>
    public static class VgnRequest
    {
        /// <summary>
        /// Fills result with the answer; a failed request is the error "conn", an answer that is
        /// not JSON the error "json".
        /// </summary>
        public static IEnumerator Post(string method, Dictionary<string, string> form, AsyncResult<JSONObject> result)
        {
            IHttp http = HttpFactory.CreatePost(ProfileSettings.VgnBaseUrl + "/" + method, form, -1);
            http.Send();
            while (!http.isDone)
            {
                yield return null;
            }

            if (http.error != null)
            {
                result.SetError("conn", http.error);
                yield break;
            }
            JSONObject json = JSONObject.Parse(http.text);
            if (json == null)
            {
                result.SetError("json", "Unreadable answer to " + method + ": " + http.text);
            }
            else if (json.ContainsKey("errorCode"))
            {
                result.SetError(json.GetString("errorCode"), json.GetString("errorMessage"));
            }
            else
            {
                result.FillData(json);
            }
        }
    }
}
