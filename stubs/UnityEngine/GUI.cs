// Stands in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIUtility).
// Nothing is drawn; buttons are recorded, and one the player tapped returns true.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TextAnchor {
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum FontStyle {
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public class GUIStyleState {
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;
	}

	[System.Serializable]
	public class GUIStyle {
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public FontStyle fontStyle { get; set; }
		public int fontSize { get; set; }
	}

	public sealed class GUISkin : Object {
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption {
	}

	public static class GUI {
		static readonly List<string> drawn = new List<string>();
		static List<string> lastButtons = new List<string>();
		static string armedButton;
		static GUISkin currentSkin;

		internal static string pendingButton;
		internal static int pendingSkip;
		static int armedSkip;

		public static GUISkin skin {
			get { return currentSkin ?? (currentSkin = new GUISkin()); }
			set { currentSkin = value; }
		}

		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		/// <summary>True in the OnGUI of the frame after the player tapped a button with this text (the n-th of that text
		/// with "text#n").</summary>
		public static bool Button(Rect position, string text) {
			drawn.Add(text);
			if (armedButton != null && armedButton == text && armedSkip-- == 0) {
				armedButton = null;
				return true;
			}
			return false;
		}

		public static bool RepeatButton(Rect position, string text) {
			// This is the same as Button in this stub, so it returns true once per tap. Unity
			// returns true on every frame while the button is held down.
			return Button(position, text);
		}

		public static void Label(Rect position, string text) {
		}

		public static void DrawTexture(Rect position, Texture image) {
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			// The value passed in comes back unchanged, so the slider and scrollbar never move.
			// Unity returns the value the user drags to.
			return value;
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) {
			return value;
		}

		internal static IList<string> LastButtons {
			get { return lastButtons.AsReadOnly(); }
		}

		internal static void BeginFrame() {
			drawn.Clear();
			armedButton = pendingButton;
			armedSkip = pendingSkip;
			pendingButton = null;
		}

		internal static void EndFrame() {
			lastButtons = new List<string>(drawn);
			armedButton = null;
		}

		internal static void Reset() {
			drawn.Clear();
			lastButtons = new List<string>();
			armedButton = pendingButton = null;
			currentSkin = null;
			color = contentColor = Color.white;
			matrix = Matrix4x4.identity;
		}
	}

	public static class GUILayout {
		public static bool Button(string text, params GUILayoutOption[] options) {
			return GUI.Button(new Rect(), text);
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) {
			// The scroll position comes back unchanged in this stub. Unity returns the position
			// after the user scrolls.
			return scrollPosition;
		}

		public static void EndScrollView() {
		}
	}

	public static class GUIUtility {
		/// <summary>The clipboard (kept non-public, as the game reaches it by reflection).</summary>
		static string systemCopyBuffer { get; set; } = "";

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) {
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
