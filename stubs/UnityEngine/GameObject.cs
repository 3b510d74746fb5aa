// Stands in for the Unity engine: UnityEngine.GameObject, an object in the scene with its components.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		/// <summary>The components, the Transform first, in the order they were added.</summary>
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool dontDestroyOnLoad;

		/// <summary>A prefab asset: it lives outside the scene and runs no scripts.</summary>
		internal bool isAsset;

		/// <summary>Made from a prefab or by the player's scene table: missing children and components are made blank on first use.</summary>
		internal bool isPlaceholder;

		/// <summary>A prefab whose file says <c>closed</c>: its components and the objects under it are those the file names, none is made blank on a lookup.</summary>
		internal bool closed;

		/// <summary>How many blank children made for serialized fields this one sits under (0: none).</summary>
		internal int fieldDepth;

		string tagValue = "Untagged";
		int layerValue;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, false) {
		}

		public GameObject(string name, params Type[] components) : this(name, false) {
			foreach (Type type in components) {
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool asset) {
			this.name = name;
			isAsset = asset;
			World.Register(this);
			World.AddComponentTo(this, typeof(Transform));
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy {
			get {
				if (destroyed || !activeSelfValue) {
					return false;
				}
				Transform parent = transform.parent;
				return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
			}
		}

		public string tag {
			get { return tagValue; }
			set { tagValue = value; }
		}

		public int layer {
			get { return layerValue; }
			set { layerValue = value; }
		}

		public void SetActive(bool value) {
			World.SetActive(this, value);
		}

		public bool CompareTag(string tag) {
			return tagValue == tag;
		}

		#region Components

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			return World.AddComponentTo(this, componentType);
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return Placeholders.MakeComponent(this, type);
		}

		/// <summary>The first component whose class has the given name.</summary>
		public Component GetComponent(string type) {
			foreach (Component c in components) {
				if (c.GetType().Name == type || c.GetType().FullName == type) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			Collect(this, found, false, false);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive) {
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type) {
			return GetComponentInChildren(type, false);
		}

		/// <summary>Depth first, this object first; only active objects unless <paramref name="includeInactive"/>. A placeholder
		/// makes engine and plugin parts on demand, not the game's scripts, which its prefab file names.</summary>
		public Component GetComponentInChildren(Type type, bool includeInactive) {
			Component found = FindInChildren(this, type, includeInactive);
			return found != null || !Placeholders.StandIn(type) ? found : Placeholders.MakeComponent(this, type);
		}

		static Component FindInChildren(GameObject go, Type type, bool includeInactive) {
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset) {
				return null;
			}
			foreach (Component c in go.components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			foreach (Transform child in go.transform.children) {
				Component found = FindInChildren(child.gameObject, type, includeInactive);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			Collect(this, found, true, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found, bool children, bool includeInactive) {
			if (children && !includeInactive && !go.activeInHierarchy && !go.isAsset) {
				return;
			}
			foreach (Component c in go.components) {
				if (c is T t) {
					found.Add(t);
				}
			}
			if (children) {
				foreach (Transform child in go.transform.children) {
					Collect(child.gameObject, found, true, includeInactive);
				}
			}
		}

		public T GetComponentInParent<T>() {
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type) {
			for (Transform t = transform; t != null; t = t.parent) {
				if (t.gameObject.activeInHierarchy || t.gameObject.isAsset) {
					foreach (Component c in t.gameObject.components) {
						if (type.IsInstanceOfType(c)) {
							return c;
						}
					}
				}
			}
			return null;
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		/// <summary>Calls the method of that name, private ones included, on every script of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName) {
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter) {
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			BroadcastMessage(methodName, null, options);
		}

		/// <summary>As SendMessage, on this object and every active child below it.</summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			bool received = Broadcast(this, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		static bool Broadcast(GameObject go, string methodName, object parameter) {
			bool received = Messages.Send(go, methodName, parameter);
			foreach (Transform child in go.transform.children.ToArray()) {
				received |= Broadcast(child.gameObject, methodName, parameter);
			}
			return received;
		}

		#endregion

		#region Find

		/// <summary>An active object by name, or by path from a root ("a/b", "/a/b").</summary>
		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in World.Roots()) {
					if (root.name == parts[0] && root.activeInHierarchy) {
						Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
						if (found != null && found.gameObject.activeInHierarchy) {
							return found.gameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in World.SceneObjects()) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) {
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in World.SceneObjects()) {
				if (go.tagValue == tag && go.activeInHierarchy) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}

		#endregion

		internal override void OnDestroyed() {
			World.Unregister(this);
		}
	}

	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}
}
