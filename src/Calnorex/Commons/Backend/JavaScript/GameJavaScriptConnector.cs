using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Backend.JavaScript
{
	/// <summary>
	/// What the game asks of the page that hosts it.
	/// </summary>
	public class GameJavaScriptConnector : JavaScriptConnector
	{
		private const string GET_LOCAL_PROPERTIES = "getLocalProperties";

		/// <summary>
		/// The local properties that the page sets, as a JSON object of keys and values.
		/// </summary>
		public AsyncResult<JSONObject> GetLocalProperties()
		{
			return Request(GET_LOCAL_PROPERTIES);
		}

		/// <summary>
		/// The page's answer to getLocalProperties.
		/// </summary>
		public void OnLocalProperties(string json)
		{
			Respond(GET_LOCAL_PROPERTIES, json);
		}
	}
}
