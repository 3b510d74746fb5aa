// Stands in for the Unity engine: UnityEngine.Object, the base of every engine object and asset.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextInstanceId;

		int instanceId = --nextInstanceId;
		string objectName = "";

		/// <summary>True once the object is destroyed: from then on it compares equal to null.</summary>
		internal bool destroyed;

		/// <summary>A component's name is its object's name.</summary>
		public string name {
			get { return this is Component c && c.owner != null ? c.owner.name : objectName; }
			set {
				if (this is Component c && c.owner != null) {
					c.owner.name = value;
				} else {
					objectName = value ?? "";
				}
			}
		}

		public int GetInstanceID() {
			return instanceId;
		}

		#region Instantiate and destroy

		public static Object Instantiate(Object original) {
			return Cloner.Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Placed(Cloner.Clone(original), position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent) {
			return Parented(Cloner.Clone(original), parent, false);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) {
			return Parented(Cloner.Clone(original), parent, instantiateInWorldSpace);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Clone(original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Placed(Cloner.Clone(original), position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			return (T)Parented(Cloner.Clone(original), parent, false);
		}

		static Object Placed(Object clone, Vector3 position, Quaternion rotation) {
			Transform t = TransformOf(clone);
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		static Object Parented(Object clone, Transform parent, bool worldPositionStays) {
			Transform t = TransformOf(clone);
			if (t != null) {
				t.SetParent(parent, worldPositionStays);
			}
			return clone;
		}

		static Transform TransformOf(Object o) {
			return o is GameObject go ? go.transform : o is Component c ? c.transform : null;
		}

		/// <summary>Destroys the object at the end of the frame, or <paramref name="t"/> seconds later.</summary>
		public static void Destroy(Object obj, float t) {
			if (obj != null) {
				World.ScheduleDestroy(obj, t);
			}
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t) {
			Destroy(obj, t);
		}

		public static void DestroyObject(Object obj) {
			Destroy(obj, 0f);
		}

		public static void DestroyImmediate(Object obj) {
			if (obj != null) {
				World.DestroyNow(obj);
			}
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) {
			DestroyImmediate(obj);
		}

		/// <summary>Keeps the root of the object's hierarchy alive through a Single scene load.</summary>
		public static void DontDestroyOnLoad(Object target) {
			Transform t = TransformOf(target);
			if (t != null) {
				t.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		/// <summary>A copy of an asset (a material, a texture, ...) with its own identity.</summary>
		internal Object Copy() {
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = --nextInstanceId;
			copy.destroyed = false;
			return copy;
		}

		/// <summary>Called when the object really goes; GameObject and Component tear down their parts.</summary>
		internal virtual void OnDestroyed() {
		}

		#endregion

		#region Find

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}

		/// <summary>Active scene objects (and components on active objects) of the given type.</summary>
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in World.SceneObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) {
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		#endregion

		#region Null semantics

		static bool IsGone(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y) {
			bool xGone = IsGone(x), yGone = IsGone(y);
			if (xGone || yGone) {
				return xGone && yGone;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) {
			return !(x == y);
		}

		public static implicit operator bool(Object exists) {
			return !IsGone(exists);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode() {
			return instanceId;
		}

		#endregion

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}
	}

}
