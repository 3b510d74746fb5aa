// Stands in for the Unity engine: EngineHost (not a Unity type), the one class through which the player
// program and the tests drive the engine stand-in.
//
//   ResourcesPath       folder that Resources.Load reads (default: "Resources" beside the running assembly)
//   PersistentDataPath  Application.persistentDataPath, where PlayerPrefs keeps its file
//   SceneBuilder        called with the scene name that SceneManager.LoadScene(Async) asked for; it builds
//                       the scene's root objects (MakePlaceholder) after a Single load cleared the old ones
//   Reset()             destroys every object and asset, sets the clock to 0, forgets prefs held in memory
//   Frame(), Run(s)     runs one frame, or frames for s seconds of game time (FrameTime each)
//   MakePlaceholder     a root object in the scene with the given components, made as from a prefab
//   Tap(go)             next frame: a touch and left mouse press at the object's screen point, raycasts hit
//                       its collider, and Tapped is raised with it (NGUI's UICamera delivers OnPress/OnClick);
//                       the touch ends the frame after
//   PressKey(key)       the key is down in the next frame and up in the one after (a device's back key is Escape)
//   Drag(from, to, s)   next frame: a touch begins at the screen point from, moves on each frame over s seconds (with its
//                       deltaPosition) and ends at to; it is over no object (Hovered is raised with none)
//   TurnWheel(amount)   next frame: the mouse wheel's axis ("Mouse ScrollWheel") is amount, over no object
//   Pause(s)            OnApplicationPause(true) to the scripts, s seconds of real time away, OnApplicationPause(false)
//   GuiButtons          texts of the GUI buttons drawn in the last frame's OnGUI
//   TapGuiButton(text)  that GUI.Button returns true in the next frame's OnGUI
//   Roots()             the root objects of the loaded scene(s), in order, for printing
//   QuitRequested       set once the game called Application.Quit
//
// Frame order: Start for new scripts, FixedUpdate and physics steps, Update, animation events, coroutines, LateUpdate, scene
// loads, OnGUI, end-of-frame coroutines, destroys. Instantiate copies public and [SerializeField] fields, as Unity does (and, for the
// engine's own components, the state behind their properties). On a placeholder, Transform.Find and
// GetComponent(InChildren) make what they miss; GetComponents looks without making.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class EngineHost {
		static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static string PersistentDataPath {
			get { return persistentDataPath; }
			set {
				persistentDataPath = value;
				PlayerPrefs.Forget();
			}
		}

		public static Action<string> SceneBuilder { get; set; }

		public static bool QuitRequested { get; internal set; }

		/// <summary>Raised at the start of the frame in which a tap begins, with the tapped object.</summary>
		public static event Action<GameObject> Tapped;

		/// <summary>Raised when the pointer comes over an object (none: a drag or a wheel turn over the world).</summary>
		public static event Action<GameObject> Hovered;

		/// <summary>Game time of one frame at timeScale 1.</summary>
		public static float FrameTime {
			get { return Time.FrameStep; }
		}

		public static void Reset() {
			World.Reset();
			SceneManagement.SceneManager.Reset();
			Resources.Reset();
			Input.Reset();
			GUI.Reset();
			Time.Reset();
			PlayerPrefs.Forget();
			QuitRequested = false;
		}

		public static void Frame() {
			World.Frame();
		}

		public static void Run(float seconds) {
			for (float t = 0f; t < seconds - 1E-4f; t += Time.FrameStep) {
				World.Frame();
			}
		}

		public static GameObject MakePlaceholder(string name, params Type[] components) {
			return Resources.Placeholder(name, components, false);
		}

		public static void Tap(GameObject target) {
			Input.pendingTap = target;
		}

		public static void PressKey(KeyCode key) {
			Input.pendingKey = key;
		}

		public static void Drag(Vector2 from, Vector2 to, float seconds) {
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.FrameStep));
			for (int i = 0; i <= frames; i++) {
				Input.pendingDrag.Enqueue(Vector2.Lerp(from, to, (float)i / frames));
			}
		}

		public static void TurnWheel(float amount) {
			Input.pendingWheel = amount;
		}

		/// <summary>The application goes to the background for that many seconds of real time, in which no frame runs, and
		/// comes back.</summary>
		public static void Pause(float seconds) {
			World.Broadcast("OnApplicationPause", true);
			Time.Suspend(seconds);
			World.Broadcast("OnApplicationPause", false);
		}

		public static IList<string> GuiButtons {
			get { return GUI.LastButtons; }
		}

		/// <summary>"text#n" taps the n-th button of that text.</summary>
		public static void TapGuiButton(string text) {
			string[] parts = text.Split('#');
			GUI.pendingButton = parts[0];
			GUI.pendingSkip = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
		}

		public static IList<GameObject> Roots() {
			return World.Roots();
		}

		internal static void RaiseHovered(GameObject target) {
			if (Hovered != null) {
				Hovered(target);
			}
		}

		internal static void RaiseTapped(GameObject target) {
			if (Tapped != null) {
				Tapped(target);
			}
		}
	}
}
