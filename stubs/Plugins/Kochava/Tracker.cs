// Stands in for the Kochava SDK's KochavaUnity.Tracker: events go to the log and nothing is sent.
using UnityEngine;

namespace KochavaUnity
{
	public static class Tracker
	{
		private static Kochava.DebugLogLevel logLevel = Kochava.DebugLogLevel.Info;

		public static void SendEvent(KochavaEvent e)
		{
			Log("event " + e);
		}

		public static class Config
		{
			public static void setLogLevel(int level)
			{
				logLevel = (Kochava.DebugLogLevel)level;
			}
		}

		public static class Android
		{
			public static void SendEventWithGooglePlayStoreReceipt(string eventName, string eventData, string receiptData, string receiptDataSignature)
			{
				// Receipt and signature are ignored here; Kochava's SDK sends them with the event.
				Log("event " + eventName + " (" + eventData + ") with a Google Play receipt");
			}
		}

		private static void Log(string message)
		{
			if (logLevel >= Kochava.DebugLogLevel.Info)
			{
				Debug.Log("[Kochava] not sent: " + message);
			}
		}
	}
}
