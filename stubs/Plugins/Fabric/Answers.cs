// Stands in for Fabric's Answers kit (Fabric.Answers.Answers): events go to the log and nothing is sent.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Fabric.Answers
{
	public static class Answers
	{
		public static void LogAddToCart(decimal? itemPrice, string currency, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes)
		{
			Log("AddToCart", customAttributes, "itemPrice", itemPrice, "currency", currency, "itemName", itemName, "itemType", itemType, "itemId", itemId);
		}

		public static void LogContentView(string contentType, string contentName, string contentId, Dictionary<string, object> customAttributes)
		{
			Log("ContentView", customAttributes, "contentType", contentType, "contentName", contentName, "contentId", contentId);
		}

		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes)
		{
			Log(eventName, customAttributes);
		}

		public static void LogInvite(string method, Dictionary<string, object> customAttributes)
		{
			Log("Invite", customAttributes, "method", method);
		}

		public static void LogLevelEnd(string levelName, double? score, bool? success, Dictionary<string, object> customAttributes)
		{
			Log("LevelEnd", customAttributes, "levelName", levelName, "score", score, "success", success);
		}

		public static void LogLevelStart(string levelName, Dictionary<string, object> customAttributes)
		{
			Log("LevelStart", customAttributes, "levelName", levelName);
		}

		public static void LogLogin(string method, bool? success, Dictionary<string, object> customAttributes)
		{
			Log("Login", customAttributes, "method", method, "success", success);
		}

		public static void LogPurchase(decimal? itemPrice, string currency, bool? success, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes)
		{
			Log("Purchase", customAttributes, "itemPrice", itemPrice, "currency", currency, "success", success, "itemName", itemName, "itemType", itemType, "itemId", itemId);
		}

		public static void LogShare(string contentType, string method, string contentName, string contentId, Dictionary<string, object> customAttributes)
		{
			Log("Share", customAttributes, "contentType", contentType, "method", method, "contentName", contentName, "contentId", contentId);
		}

		public static void LogSignUp(string method, bool? success, Dictionary<string, object> customAttributes)
		{
			Log("SignUp", customAttributes, "method", method, "success", success);
		}

		/// <summary>
		/// Logs the event with its fields (name, value pairs) and custom attributes; null fields are left out.
		/// </summary>
		private static void Log(string eventName, Dictionary<string, object> customAttributes, params object[] fields)
		{
			StringBuilder line = new StringBuilder("[Answers] not sent: ").Append(eventName);
			// Fields come in name, value pairs: LogLogin("email", true, null) writes "[Answers]
			// not sent: Login method=email success=True", where the real kit would send the event.
			for (int i = 0; i + 1 < fields.Length; i += 2)
			{
				if (fields[i + 1] != null)
				{
					line.Append(' ').Append(fields[i]).Append('=').Append(fields[i + 1]);
				}
			}
			if (customAttributes != null)
			{
				foreach (KeyValuePair<string, object> attribute in customAttributes)
				{
					line.Append(' ').Append(attribute.Key).Append('=').Append(attribute.Value);
				}
			}
			Debug.Log(line.ToString());
		}
	}
}
