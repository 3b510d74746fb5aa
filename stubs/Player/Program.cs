// Stands in for the engine's player: builds the first scene (or the one named), runs frames, and reads commands
// from standard input: tap PATH-OR-NAME, type PATH-OR-NAME TEXT, key KEY, drag X1 Y1 X2 Y2 [SECONDS], zoom N, pause SECONDS,
// show [PATH], wait SECONDS, quit. The game's log goes to standard error.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player {
	public static class Program {
		/// <summary>Where PlayerPrefs and the game's files are kept: beside the player, not in the home folder.</summary>
		public static readonly string DataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		public static int Main(string[] args) {
			EngineHost.PersistentDataPath = DataPath;
			Directory.CreateDirectory(DataPath);
			EngineHost.SceneBuilder = Scenes.Build;
			SceneManager.LoadScene(args.Length > 0 ? args[0] : Scenes.First);
			EngineHost.Frame();
			EngineHost.Frame();

			string line;
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
				string[] words = line.Trim().Split(new[] { ' ' }, 2);
				string argument = words.Length > 1 ? words[1].Trim() : null;
				switch (words[0]) {
					case "":
						break;
					case "tap":
						Tap(argument);
						break;
					case "type":
						Type(argument);
						break;
					case "key":
						Key(argument);
						break;
					case "show":
						Console.Write(Show(argument));
						break;
					case "wait":
						EngineHost.Run(float.Parse(argument ?? "1", CultureInfo.InvariantCulture));
						break;
					case "drag":
						Drag(argument);
						break;
					case "zoom":
						EngineHost.TurnWheel(Number(argument ?? "1"));
						EngineHost.Run(1f);
						break;
					case "pause":
						EngineHost.Pause(Number(argument ?? "1"));
						EngineHost.Frame();
						EngineHost.Frame();
						break;
					case "quit":
						return 0;
					default:
						Console.WriteLine("? " + line + " (tap PATH-OR-NAME, type PATH-OR-NAME TEXT, key KEY, drag X1 Y1 X2 Y2 [SECONDS], zoom N, pause SECONDS, show [PATH], wait SECONDS, quit)");
						break;
				}
			}
			return 0;
		}

		/// <summary>A tap on the active object of that path or name, else on the GUI button of that text; the frames that
		/// deliver it run.</summary>
		static void Tap(string target) {
			GameObject go = target == null ? null : Find(target);
			if (go != null && NotShown(go)) {
				Console.WriteLine("tap: " + target + " is on no screen (under a layer the game keeps out of view)");
				return;
			}
			if (go != null) {
				EngineHost.Tap(go);
			} else if (target != null && EngineHost.GuiButtons.Contains(target.Split('#')[0])) {
				EngineHost.TapGuiButton(target);
			} else {
				Console.WriteLine("tap: nothing active called " + target);
				return;
			}
			EngineHost.Frame();
			EngineHost.Frame();
		}

		/// <summary>Under a layer that the game keeps out of view, where no finger reaches: a popup waiting for its turn
		/// (NotVisible3DPanel), or kept for its next opening.</summary>
		static bool NotShown(GameObject go) {
			LayerManager layers = go.GetComponentInParent<LayerManager>();
			return layers != null && (go.transform.IsChildOf(layers.NotVisiblePanel.transform)
				|| go.transform.IsChildOf(layers.NotVisible3DPanel.transform) || go.transform.IsChildOf(layers.DisabledPanel.transform));
		}

		static float Number(string text) {
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>A finger drawn over the screen from X1 Y1 to X2 Y2 (screen points, from the bottom left) in SECONDS (a
		/// quarter of a second if not given); the frames that deliver it run, and a second after, in which the camera
		/// settles.</summary>
		static void Drag(string line) {
			string[] numbers = (line ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (numbers.Length < 4) {
				Console.WriteLine("drag: X1 Y1 X2 Y2 [SECONDS]");
				return;
			}
			float seconds = numbers.Length > 4 ? Number(numbers[4]) : 0.25f;
			EngineHost.Drag(new Vector2(Number(numbers[0]), Number(numbers[1])), new Vector2(Number(numbers[2]), Number(numbers[3])), seconds);
			EngineHost.Run(seconds + 1f);
		}

		/// <summary>A press of the key of that name (the device's back key is Escape); the frames that deliver it run.</summary>
		static void Key(string name) {
			KeyCode key;
			if (!Enum.TryParse(name, true, out key) || key == KeyCode.None) {
				Console.WriteLine("key: no key called " + name);
				return;
			}
			EngineHost.PressKey(key);
			EngineHost.Frame();
			EngineHost.Frame();
		}

		/// <summary>Typing into the input field (UIInput) of an active object: the first words that name one are its path,
		/// the rest of the line is the text, set through the field's value as a user's typing does.</summary>
		static void Type(string line) {
			for (int end = (line ?? "").IndexOf(' '); line != null; end = line.IndexOf(' ', end + 1)) {
				GameObject go = Find(end < 0 ? line : line.Substring(0, end));
				UIInput[] inputs = go == null ? new UIInput[0] : go.GetComponents<UIInput>();
				if (inputs.Length > 0) {
					inputs[0].value = end < 0 ? "" : line.Substring(end + 1);
					EngineHost.Frame();
					return;
				}
				if (end < 0) {
					break;
				}
			}
			Console.WriteLine("type: no active input field in " + line);
		}

		/// <summary>An active object by path from a root ("UI Root/MainMenu", "…/ItemGrid/SidebarItem(Clone)#3"), or the first by name, searching the scene
		/// breadth first. Looks without making: a lookup on a placeholder must not add to it.</summary>
		static GameObject Find(string target) {
			string[] parts = target.Trim('/').Split('/');
			foreach (GameObject root in EngineHost.Roots()) {
				GameObject found = root.name == parts[0] ? Descend(root.transform, parts, 1) : null;
				if (found != null) {
					return found;
				}
			}
			if (parts.Length > 1) {
				return null;
			}
			var queue = new System.Collections.Generic.Queue<Transform>();
			foreach (GameObject root in EngineHost.Roots()) {
				queue.Enqueue(root.transform);
			}
			while (queue.Count > 0) {
				Transform t = queue.Dequeue();
				if (!t.gameObject.activeInHierarchy) {
					continue;
				}
				if (t.name == target) {
					return t.gameObject;
				}
				for (int i = 0; i < t.childCount; i++) {
					queue.Enqueue(t.GetChild(i));
				}
			}
			return null;
		}

		static GameObject Descend(Transform t, string[] parts, int index) {
			if (!t.gameObject.activeInHierarchy) {
				return null;
			}
			if (index == parts.Length) {
				return t.gameObject;
			}
			// "name#2": the second child of that name, for rows of one prefab.
			string[] nth = parts[index].Split('#');
			int skip = nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0;
			for (int i = 0; i < t.childCount; i++) {
				if (t.GetChild(i).name == nth[0] && skip-- <= 0) {
					GameObject found = Descend(t.GetChild(i), parts, index + 1);
					if (found != null) {
						return found;
					}
				}
			}
			return null;
		}

		/// <summary>The screen: active objects indented by depth with their labels' text, toggles' state and sprites' names, then the
		/// open popups and the GUI buttons.</summary>
		public static string Show(string path) {
			StringBuilder text = new StringBuilder();
			StringBuilder popups = new StringBuilder();
			if (path != null) {
				GameObject go = Find(path);
				if (go == null) {
					return "show: nothing active called " + path + Environment.NewLine;
				}
				Write(go.transform, 0, text, popups);
			} else {
				foreach (GameObject root in EngineHost.Roots()) {
					Write(root.transform, 0, text, popups);
				}
			}
			text.Append("popups:").Append(popups.Length == 0 ? " none" : popups.ToString()).AppendLine();
			text.Append("buttons:").Append(EngineHost.GuiButtons.Count == 0 ? " none" : " " + string.Join(" | ", EngineHost.GuiButtons)).AppendLine();
			Camera main = Camera.main;
			if (main != null) {
				Vector3 at = main.transform.position;
				ICameraController controller = main.GetComponentInParent<ICameraController>();
				text.Append(string.Format(CultureInfo.InvariantCulture, "camera: {0} at ({1:0.##}, {2:0.##}, {3:0.##})", main.name, at.x, at.y, at.z));
				text.Append(controller == null ? "" : string.Format(CultureInfo.InvariantCulture, ", zoom {0:0.##}", controller.GetCurrentLinearZoom())).AppendLine();
			}
			return text.ToString();
		}

		static void Write(Transform t, int depth, StringBuilder text, StringBuilder popups) {
			if (!t.gameObject.activeInHierarchy) {
				return;
			}
			text.Append(' ', depth * 2).Append(t.name);
			foreach (Component component in t.GetComponents<Component>()) {
				UILabel label = component as UILabel;
				UISprite sprite = component as UISprite;
				UIToggle toggle = component as UIToggle;
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) {
					text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
				} else if (toggle != null) {
					text.Append(toggle.value ? " (on)" : " (off)");
				} else if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) {
					text.Append(" [").Append(sprite.spriteName).Append(']');
				}
				for (Type type = component.GetType(); type != null; type = type.BaseType) {
					if (type.Name == "Popup") {
						popups.Append(' ').Append(t.name);
						break;
					}
				}
			}
			text.AppendLine();
			for (int i = 0; i < t.childCount; i++) {
				Write(t.GetChild(i), depth + 1, text, popups);
			}
		}
	}
}
