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
    /// VgnBaseUrl/method, answered as the game's server answers, {"data": {...}}, or
    /// {"error": {"code": ..., "message": ...}} when it refuses the call.
    /// </summary>
    public static class VgnRequest
    {
        /// <summary>
        /// Fills result with the answer's data; a failed request is the error "conn", an answer
        /// without data the error "json".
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
            JSONObject error = json == null ? null : json.GetObject("error");
            if (error != null)
            {
                result.SetError(error.GetString("code"), error.GetString("message"));
            }
            else if (json == null || json.GetObject("data") == null)
            {
                result.SetError("json", "Unreadable answer to " + method + ": " + http.text);
            }
            else
            {
                result.FillData(json.GetObject("data"));
            }
        }
    }
}
