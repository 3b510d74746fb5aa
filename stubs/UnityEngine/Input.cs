// Stands in for the Unity engine: UnityEngine.Input, touches, the mouse and keys, fed by the player's taps, drags, wheel
// turns and key presses.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode {
		None = 0,
		Escape = 27,
		C = 99,
		X = 120,
		Z = 122
	}

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>A tap from the player is a touch and a left mouse press: it begins in the frame after
	/// EngineHost.Tap and ends in the frame after that (OnMouseDown, then OnMouseUp and OnMouseUpAsButton,
	/// go to the scripts on its collider).</summary>
	public static class Input {
		static Touch? touch;
		static Vector3 mouse;

		internal static GameObject pendingTap;

		/// <summary>A key the player pressed: down in the next frame, up in the one after.</summary>
		internal static KeyCode pendingKey;
		static KeyCode down;
		static KeyCode up;

		/// <summary>The object under the current touch: raycasts hit its collider.</summary>
		internal static GameObject tapped;

		/// <summary>A drag from the player: the touch's screen point in each of its frames, from where it begins to where it
		/// ends.</summary>
		internal static readonly Queue<Vector2> pendingDrag = new Queue<Vector2>();

		/// <summary>A turn of the mouse wheel from the player: the scroll wheel's axis in the next frame.</summary>
		internal static float pendingWheel;
		static float wheel;

		public static Vector3 mousePosition {
			get { return mouse; }
		}

		public static int touchCount {
			get { return touch.HasValue ? 1 : 0; }
		}

		public static Touch[] touches {
			get { return touch.HasValue ? new[] { touch.Value } : new Touch[0]; }
		}

		public static bool touchSupported {
			get { return true; }
		}

		public static bool multiTouchEnabled { get; set; } = true;

		public static Touch GetTouch(int index) {
			if (!touch.HasValue || index != 0) {
				throw new System.ArgumentException("Index out of bounds.");
			}
			return touch.Value;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && touch.HasValue && touch.Value.phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && touch.HasValue && touch.Value.phase == TouchPhase.Ended;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && touch.HasValue && touch.Value.phase != TouchPhase.Ended;
		}

		public static bool GetKey(KeyCode key) {
			return GetKeyDown(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return key != KeyCode.None && key == down;
		}

		public static bool GetKeyUp(KeyCode key) {
			return key != KeyCode.None && key == up;
		}

		/// <summary>The mouse wheel's turn ("Mouse ScrollWheel") in the frame the player turned it; no other axis moves.</summary>
		public static float GetAxis(string axisName) {
			return axisName == "Mouse ScrollWheel" ? wheel : 0f;
		}

		/// <summary>Moves a key press, a wheel turn and a touch on: a pending one begins, a begun one ends, an ended one is
		/// gone; a drag's touch moves to its next point, and ends at its last.</summary>
		internal static void BeginFrame() {
			up = down;
			down = pendingKey;
			pendingKey = KeyCode.None;
			wheel = pendingWheel;
			pendingWheel = 0f;
			if (wheel != 0f) {
				EngineHost.RaiseHovered(null);
			}
			if (pendingDrag.Count > 0) {
				Vector2 at = pendingDrag.Dequeue();
				bool begins = !touch.HasValue || touch.Value.phase == TouchPhase.Ended;
				// A drag touches no object: raycasts hit nothing under it.
				tapped = null;
				if (begins) {
					EngineHost.RaiseHovered(null);
				}
				mouse = at;
				touch = new Touch { fingerId = 0, position = at, deltaPosition = begins ? Vector2.zero : at - touch.Value.position, deltaTime = Time.deltaTime, tapCount = 1,
					phase = begins ? TouchPhase.Began : pendingDrag.Count == 0 ? TouchPhase.Ended : TouchPhase.Moved };
				return;
			}
			if (touch.HasValue && touch.Value.phase == TouchPhase.Began) {
				Touch t = touch.Value;
				t.phase = TouchPhase.Ended;
				t.deltaPosition = Vector2.zero;
				touch = t;
				MouseMessage("OnMouseUp");
				MouseMessage("OnMouseUpAsButton");
				return;
			}
			// The pointer stays over what it tapped until the next tap, as a mouse left there.
			touch = null;
			if (pendingTap != null) {
				tapped = pendingTap;
				pendingTap = null;
				mouse = Camera.ScreenPointOf(tapped);
				touch = new Touch { fingerId = 0, position = mouse, deltaTime = Time.deltaTime, tapCount = 1, phase = TouchPhase.Began };
				EngineHost.RaiseTapped(tapped);
				MouseMessage("OnMouseDown");
			}
		}

		/// <summary>The mouse messages Unity sends to the scripts on a collider under the mouse.</summary>
		static void MouseMessage(string message) {
			Collider collider = Physics.TappedCollider(Physics.DefaultRaycastLayers);
			if (collider != null) {
				collider.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void Reset() {
			touch = null;
			tapped = null;
			pendingTap = null;
			pendingKey = down = up = KeyCode.None;
			pendingDrag.Clear();
			pendingWheel = wheel = 0f;
			mouse = Vector3.zero;
		}
	}
}
