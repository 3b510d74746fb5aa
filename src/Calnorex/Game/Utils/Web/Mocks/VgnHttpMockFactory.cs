using System.Collections.Generic;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Web.Mocks;

namespace Calnorex.Game.Utils.Web.Mocks
{
    /// <summary>
    /// The account server offline: every sign-in request succeeds as the user of the starting
    /// world, answering {"data": {"userId": ..., "vgnId": ...}}.
    /// </summary>
    public class VgnHttpMockFactory : HttpMockFactory
    {
        protected override string Answer(string url, Dictionary<string, string> form)
        {
            JSONObject user = BackendHttpMockFactory.LoadWorld().GetObject("user");
            JSONObject data = new JSONObject();
            data.Add("userId", user.GetLong("id"));
            data.Add("vgnId", user.GetLong("vgnId"));
            JSONObject json = new JSONObject();
            json.Add("data", data);
            return json.ToString();
        }
    }
}
