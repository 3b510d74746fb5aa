using System.Collections.Generic;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Web.Mocks;

namespace Calnorex.Game.Utils.Web.Mocks
{
    /// <summary>
    /// The account server offline, answering each method (the last part of the address) as the
    /// game's server answers: a login signs in as the user of the starting world,
    /// {"data": {"userId": ..., "vgnId": ...}}; any other method knows nothing more of the player
    /// and answers empty data.
    /// </summary>
    public class VgnHttpMockFactory : HttpMockFactory
    {
        protected override string Answer(string url, Dictionary<string, string> form)
        {
            JSONObject data = new JSONObject();
            if (url.EndsWith("/login"))
            {
                JSONObject user = BackendHttpMockFactory.LoadWorld().GetObject("user");
                data.Add("userId", user.GetLong("id"));
                data.Add("vgnId", user.GetLong("vgnId"));
            }
            JSONObject json = new JSONObject();
            json.Add("data", data);
            return json.ToString();
        }
    }
}
