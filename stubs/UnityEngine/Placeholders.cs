// Stands in for the Unity engine: blank parts made on first use on objects built from prefab files or the player's scene table.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {
	internal static class Placeholders {
		/// <summary>How deep blank children made for serialized fields may nest under one another.</summary>
		const int MaxFieldDepth = 3;

		/// <summary>A blank component of that type on a placeholder; null on other objects, on a closed root or for types that can't be made,
		/// and for a script's own class that its code asks for: it asks whether the prefab holds another (LocaleFiller.SearchLabels
		/// stops at a nested filler), which the prefab file names where there is one.</summary>
		internal static Component MakeComponent(GameObject go, Type type) {
			if (!go.isPlaceholder || go.destroyed || go.closed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)
				|| AskedByItsOwnClass(type)) {
				return null;
			}
			// One the prefab held would have started with the object's scripts: made for a lookup after they
			// started, a script starts at once.
			bool started = false;
			foreach (Component c in go.components) {
				started |= c is MonoBehaviour other && other.started;
			}
			Component made = go.AddComponent(type);
			if (started && made is MonoBehaviour mb && !mb.started && mb.isActiveAndEnabled) {
				mb.started = true;
				Messages.Call(mb, "Start");
			}
			return made;
		}

		/// <summary>True when the first caller outside the engine is code of that class.</summary>
		static bool AskedByItsOwnClass(Type type) {
			foreach (StackFrame frame in new StackTrace(2).GetFrames()) {
				Type caller = frame.GetMethod()?.DeclaringType;
				if (caller != null && caller.Assembly != typeof(Placeholders).Assembly) {
					return type.IsAssignableFrom(caller);
				}
			}
			return false;
		}

		/// <summary>A blank child of that name under a placeholder; null under other objects and under a closed one.</summary>
		internal static Transform MakeChild(Transform parent, string name) {
			if (!parent.gameObject.isPlaceholder || parent.gameObject.destroyed) {
				return null;
			}
			for (Transform t = parent; t != null; t = t.parent) {
				if (t.gameObject.closed) {
					return null;
				}
			}
			GameObject child = new GameObject(name, true);
			child.isPlaceholder = true;
			child.transform.SetParent(parent, false);
			return child.transform;
		}

		/// <summary>Fills the null serialized fields of a game component on a placeholder (those hidden from the editor
		/// aside, as only code sets them) as Unity's loader would leave them wired:
		/// a blank child for a GameObject or Component, an empty array or list, an empty string, a new [Serializable] object.</summary>
		internal static void FillFields(Component component) {
			GameObject go = component.gameObject;
			int depth = DepthOf(go);
			foreach (FieldInfo field in Cloner.SerializedFields(component.GetType())) {
				if (field.GetValue(component) != null || field.IsDefined(typeof(HideInInspector), true) || StandIn(field.DeclaringType)) {
					continue;
				}
				Type type = field.FieldType;
				object value = null;
				if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)) {
					if (depth < MaxFieldDepth) {
						value = BlankChild(go, field.Name, type, depth + 1);
					}
				} else if (type == typeof(string)) {
					value = "";
				} else if (type.IsArray && type.GetArrayRank() == 1) {
					value = Array.CreateInstance(type.GetElementType(), 0);
				} else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
					value = Activator.CreateInstance(type);
				} else if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
					&& !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null) {
					value = Activator.CreateInstance(type);
				}
				if (value != null) {
					field.SetValue(component, value);
				}
			}
		}

		/// <summary>The engine's and the plugins' stand-ins: their fields are their own state, not wiring made in the editor.</summary>
		internal static bool StandIn(Type type) {
			string assembly = type.Assembly.GetName().Name;
			return assembly == "UnityEngine" || assembly == "Plugins";
		}

		static object BlankChild(GameObject go, string name, Type type, int depth) {
			Transform existing = null;
			foreach (Transform child in go.transform.children) {
				if (child.name == name) {
					existing = child;
					break;
				}
			}
			if (existing == null) {
				GameObject made = new GameObject(name, true);
				made.isPlaceholder = true;
				made.fieldDepth = depth;
				made.transform.SetParent(go.transform, false);
				existing = made.transform;
			}
			if (type == typeof(GameObject)) {
				return existing.gameObject;
			}
			return existing.gameObject.GetComponent(type);
		}

		static int DepthOf(GameObject go) {
			for (Transform t = go.transform; t != null; t = t.parent) {
				if (t.gameObject.fieldDepth > 0) {
					return t.gameObject.fieldDepth;
				}
			}
			return 0;
		}
	}
}
