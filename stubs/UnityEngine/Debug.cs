// Stands in for the Unity engine: UnityEngine.Debug, the log (written to standard error) and its LogType.
using System;

namespace UnityEngine {
	public static class Debug {
		public static bool isDebugBuild {
			// Always true in this stub. Unity gives true only in the editor and in development
			// builds.
			get { return true; }
		}

		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
		public static void LogException(Exception exception) { LogException(exception, null); }

		public static void LogException(Exception exception, Object context) {
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace, context);
		}

		/// <summary>
		/// Both draw calls do nothing in this stub. Unity draws the line or ray in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
		}

		static void Write(LogType type, object message, Object context) {
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.Logged(text, type == LogType.Log || type == LogType.Warning ? "" : Environment.StackTrace, type);
		}
	}

	public enum LogType {
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
