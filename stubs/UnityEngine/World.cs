// Stands in for the Unity engine: the one world of objects and the frame loop that runs their scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	internal static class World {
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> destroyAtEndOfFrame = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> destroyLater = new List<KeyValuePair<float, Object>>();

		/// <summary>The object whose component is being constructed, read by the Component constructor.</summary>
		[ThreadStatic]
		internal static GameObject constructingFor;

		static float fixedTime;

		#region Registry

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		internal static void Unregister(GameObject go) {
			RemoveExact(objects, go);
		}

		/// <summary>The live objects of the scene (prefab assets aside).</summary>
		internal static List<GameObject> SceneObjects() {
			return objects.FindAll(go => !go.isAsset && !go.destroyed);
		}

		internal static List<GameObject> Roots() {
			return objects.FindAll(go => !go.isAsset && !go.destroyed && go.transform.parent == null);
		}

		/// <summary>By reference: two destroyed objects compare equal, as in Unity, so list look-ups can't use Equals.</summary>
		internal static int IndexOfExact<T>(List<T> list, T item) where T : Object {
			return list.FindIndex(x => ReferenceEquals(x, item));
		}

		internal static void RemoveExact<T>(List<T> list, T item) where T : Object {
			int index = IndexOfExact(list, item);
			if (index >= 0) {
				list.RemoveAt(index);
			}
		}

		internal static void SetAsset(GameObject go, bool asset) {
			go.isAsset = asset;
			foreach (Transform child in go.transform.children) {
				SetAsset(child.gameObject, asset);
			}
		}

		#endregion

		#region Components and lifecycle

		/// <summary>Makes the component (with those its class requires) and runs Awake and OnEnable if the object is active.</summary>
		internal static Component AddComponentTo(GameObject go, Type type) {
			Component component = Create(go, type);
			if (component == null) {
				return null;
			}
			if (go.isPlaceholder) {
				Placeholders.FillFields(component);
			}
			if (component is MonoBehaviour mb && go.activeInHierarchy) {
				Wake(mb);
			}
			return component;
		}

		/// <summary>Makes the component and adds it, running no script.</summary>
		internal static Component Create(GameObject go, Type type) {
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) {
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform) && go.components.Count > 0) {
				return go.transform;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 }) {
					if (required != null && go.GetComponent(required) == null) {
						AddComponentTo(go, required);
					}
				}
			}
			GameObject outer = constructingFor;
			constructingFor = go;
			Component component;
			try {
				component = (Component)Activator.CreateInstance(type, true);
			} finally {
				constructingFor = outer;
			}
			component.owner = go;
			go.components.Add(component);
			if (component is MonoBehaviour mb) {
				behaviours.Add(mb);
			}
			return component;
		}

		static void Wake(MonoBehaviour mb) {
			if (!mb.awoken) {
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.enabledValue && !mb.destroyed && !mb.onEnabled && mb.gameObject.activeInHierarchy) {
				mb.onEnabled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		/// <summary>OnDisable, for a script whose OnEnable ran.</summary>
		static void Disable(MonoBehaviour mb) {
			if (mb.onEnabled) {
				mb.onEnabled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void SetActive(GameObject go, bool value) {
			if (go.activeSelfValue == value) {
				return;
			}
			bool wasActive = go.activeInHierarchy;
			go.activeSelfValue = value;
			ActivationChanged(go, wasActive);
		}

		/// <summary>Runs Awake and OnEnable, or OnDisable, on an object whose activeInHierarchy changed.</summary>
		internal static void ActivationChanged(GameObject go, bool wasActive) {
			bool active = go.activeInHierarchy;
			if (active != wasActive) {
				Propagate(go, active);
			}
		}

		/// <summary>Wakes or disables the scripts of the object and of its children that are active themselves.</summary>
		static void Propagate(GameObject go, bool active) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && !mb.destroyed) {
					if (active) {
						Wake(mb);
					} else {
						Coroutines.Stop(mb, r => true);
						Disable(mb);
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelfValue) {
					Propagate(child.gameObject, active);
				}
			}
		}

		internal static void SetEnabled(Behaviour behaviour, bool value) {
			if (behaviour.enabledValue == value) {
				return;
			}
			behaviour.enabledValue = value;
			if (behaviour is MonoBehaviour mb && mb.gameObject != null && mb.gameObject.activeInHierarchy) {
				if (value) {
					Wake(mb);
				} else {
					Disable(mb);
				}
			}
		}

		#endregion

		#region Destroy

		internal static void ScheduleDestroy(Object obj, float delay) {
			if (delay > 0f) {
				destroyLater.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
			} else if (IndexOfExact(destroyAtEndOfFrame, obj) < 0) {
				destroyAtEndOfFrame.Add(obj);
			}
		}

		/// <summary>OnDisable and OnDestroy, then the object (with its children) compares equal to null.</summary>
		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			if (obj is GameObject go) {
				bool wasActive = go.activeInHierarchy;
				if (wasActive) {
					Propagate(go, false);
				}
				Tear(go);
				if (go.transform.parent != null) {
					RemoveExact(go.transform.parent.children, go.transform);
				}
			} else if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb) {
					Coroutines.Stop(mb, r => true);
					Disable(mb);
					Gone(mb);
				}
				c.destroyed = true;
				c.OnDestroyed();
			} else {
				obj.destroyed = true;
				obj.OnDestroyed();
			}
		}

		static void Tear(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb) {
					Coroutines.Stop(mb, r => true);
					Gone(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Tear(child.gameObject);
			}
			foreach (Component c in go.components) {
				c.destroyed = true;
			}
			go.destroyed = true;
			go.OnDestroyed();
		}

		static void Gone(MonoBehaviour mb) {
			RemoveExact(behaviours, mb);
			if (mb.awoken) {
				Messages.Call(mb, "OnDestroy");
			}
		}

		static void RunDestroys() {
			for (int i = destroyLater.Count - 1; i >= 0; i--) {
				if (destroyLater[i].Key <= Time.time) {
					destroyAtEndOfFrame.Add(destroyLater[i].Value);
					destroyLater.RemoveAt(i);
				}
			}
			while (destroyAtEndOfFrame.Count > 0) {
				Object[] due = destroyAtEndOfFrame.ToArray();
				destroyAtEndOfFrame.Clear();
				foreach (Object obj in due) {
					DestroyNow(obj);
				}
			}
		}

		#endregion

		#region Frame

		/// <summary>One frame: Start, FixedUpdate and physics steps, Update, animation events, coroutines, LateUpdate, scene loads, OnGUI, end-of-frame coroutines, destroys.</summary>
		internal static void Frame() {
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) {
					mb.started = true;
					Messages.Call(mb, "Start");
				}
			}
			while (fixedTime + Time.fixedDeltaTime <= Time.time) {
				fixedTime += Time.fixedDeltaTime;
				Call("FixedUpdate", true);
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Call("Update", true);
			Animator.RaiseEvents();
			Coroutines.Resume(false);
			Call("LateUpdate", true);
			SceneManagement.SceneManager.RunLoads();
			GUI.BeginFrame();
			Call("OnGUI", false);
			GUI.EndFrame();
			Coroutines.Resume(true);
			RunDestroys();
		}

		/// <summary>A message with its value to every active script, as the engine sends OnApplicationPause.</summary>
		internal static void Broadcast(string message, object value) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.isActiveAndEnabled) {
					Messages.Invoke(mb, message, value);
				}
			}
		}

		static void Call(string message, bool startedOnly) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && (mb.started || !startedOnly) && mb.isActiveAndEnabled) {
					Messages.Call(mb, message);
				}
			}
		}

		/// <summary>Destroys every object, asset and pending operation.</summary>
		internal static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) {
					DestroyNow(go);
				}
			}
			objects.Clear();
			behaviours.Clear();
			destroyAtEndOfFrame.Clear();
			destroyLater.Clear();
			Coroutines.Clear();
			fixedTime = 0f;
		}

		#endregion
	}
}
