// Stands in for the Unity engine: UnityEngine.Application, Screen and PlayerPrefs (kept in a file under persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static bool isPlaying {
			get { return true; }
		}

		public static string persistentDataPath {
			get { return EngineHost.PersistentDataPath; }
		}

		public static string unityVersion {
			get { return "5.6.0f3"; }
		}

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The player has no network: the game's HTTP goes through its own mocks.</summary>
		public static NetworkReachability internetReachability {
			// A fixed value in this stub: reachability never changes here, unlike Unity, which
			// reports the device's actual connection.
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		/// <summary>The player opens no browser: the address is logged.</summary>
		public static void OpenURL(string url) {
			// Unlike Unity, which opens the address in the system browser, this stub only writes
			// it to the log.
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>Asks the player to stop after this frame (EngineHost.QuitRequested).</summary>
		public static void Quit() {
			EngineHost.QuitRequested = true;
		}

		/// <summary>Every scene is at hand: the player builds it.</summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) {
			return true;
		}

		public static float GetStreamProgressForLevel(string levelName) {
			return 1f;
		}

		internal static void Logged(string condition, string stackTrace, LogType type) {
			if (logMessageReceived != null) {
				logMessageReceived(condition, stackTrace, type);
			}
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		public static int width {
			// A fixed size in this stub: width, height and dpi never change, unlike Unity, which
			// reports the actual screen.
			get { return 1280; }
		}

		public static int height {
			get { return 720; }
		}

		public static float dpi {
			get { return 160f; }
		}

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	/// <summary>Saved between runs in a file under Application.persistentDataPath, written at each change.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string FilePath {
			get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) {
								values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
							}
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// This stub parses whatever string the key holds, so a value saved with SetString("5")
		/// reads back as 5, unlike Unity, where the stored type must match.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save() {
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values) {
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			}
			File.WriteAllLines(FilePath, lines);
		}

		/// <summary>Forgets the values held in memory; they are read again from the file on next use.</summary>
		internal static void Forget() {
			values = null;
		}
	}
}
