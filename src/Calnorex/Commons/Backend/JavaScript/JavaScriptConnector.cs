using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using log4net;

using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Backend.JavaScript
{
	/// <summary>
	/// Talks to the page that hosts a web build of the game. A request calls a function of the
	/// page with the name of this object; the page answers with a message that carries a JSON
	/// object. A build that does not run inside a page has no one to ask.
	/// </summary>
	public abstract class JavaScriptConnector : MonoBehaviour
	{
		protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private readonly Dictionary<string, AsyncResult<JSONObject>> pending = new Dictionary<string, AsyncResult<JSONObject>>();

		/// <summary>
		/// Whether the game runs inside a page that takes external calls: only web builds do.
		/// </summary>
		public static bool ExternalCallAvailable
		{
			get
			{
#if UNITY_WEBGL || UNITY_WEBPLAYER
				return true;
#else
				return false;
#endif
			}
		}

		/// <summary>
		/// Calls the page's function; the result is done once the page answers through Respond.
		/// Without a page it is done at once with an error.
		/// </summary>
		protected AsyncResult<JSONObject> Request(string function)
		{
			if (!ExternalCallAvailable)
			{
				return new AsyncResult<JSONObject>("unavailable", "No page hosts the game");
			}
			AsyncResult<JSONObject> result = new AsyncResult<JSONObject>();
			pending[function] = result;
			log.InfoFormat("Calling {0} of the page", function);
#if UNITY_WEBGL || UNITY_WEBPLAYER
			Application.ExternalCall(function, gameObject.name);
#endif
			return result;
		}

		/// <summary>
		/// The page's answer to a request: text that is no JSON object ends it with an error.
		/// </summary>
		protected void Respond(string function, string json)
		{
			AsyncResult<JSONObject> result;
			if (!pending.TryGetValue(function, out result))
			{
				log.WarnFormat("Answer to {0} with no request pending", function);
				return;
			}
			pending.Remove(function);
			JSONObject data = JSONObject.Parse(json);
			if (data == null)
			{
				result.SetError("json", "The page answered " + function + " with no JSON object");
			}
			else
			{
				result.FillData(data);
			}
		}
	}
}
