// Stands in for Fabric's Crashlytics kit (Fabric.Crashlytics.Crashlytics): reports go to the log and nothing is sent.
using System.Diagnostics;

namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		public static void SetUserIdentifier(string identifier)
		{
			Log("user identifier " + identifier);
		}

		public static void SetUserName(string name)
		{
			Log("user name " + name);
		}

		public static void SetUserEmail(string email)
		{
			Log("user email set");
		}

		public static void SetKeyValue(string key, string value)
		{
			Log(key + " = " + value);
		}

		public static void RecordCustomException(string name, string reason, StackTrace stackTrace)
		{
			Log("exception " + name + ": " + reason + "\n" + stackTrace);
		}

		private static void Log(string message)
		{
			UnityEngine.Debug.Log("[Crashlytics] not sent: " + message);
		}
	}
}
