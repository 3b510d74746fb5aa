// Stands in for the Unity engine: finds script messages (Awake, Update, SendMessage targets, ...) by name, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Messages {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The methods of that name on the class, the most derived class first, with 0 or 1 parameter.</summary>
		static MethodInfo[] Find(Type type, string name) {
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) {
				return found;
			}
			List<MethodInfo> methods = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(Declared)) {
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) {
						methods.Add(m);
					}
				}
			}
			found = methods.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		/// <summary>A null value fits a parameter of a class, or any parameter when the wiring leaves it unbound (it gets its
		/// default).</summary>
		static MethodInfo Pick(MethodInfo[] methods, object value, bool withValue, bool unbound = false) {
			foreach (MethodInfo m in methods) {
				ParameterInfo[] p = m.GetParameters();
				if (withValue && p.Length == 1 && (value == null ? unbound || !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) {
					return m;
				}
				if (p.Length == 0) {
					return m;
				}
			}
			return null;
		}

		/// <summary>Calls a frame message with no argument; a Start that is a coroutine is started as one.</summary>
		internal static void Call(MonoBehaviour mb, string name) {
			MethodInfo m = Pick(Find(mb.GetType(), name), null, false);
			if (m != null) {
				object result = Run(mb, m, null);
				if (result is IEnumerator routine && name == "Start") {
					mb.StartCoroutine(routine);
				}
			}
		}

		internal static object Invoke(MonoBehaviour mb, string name, object value) {
			MethodInfo m = Pick(Find(mb.GetType(), name), value, true);
			return m == null ? null : Run(mb, m, value);
		}

		/// <summary>SendMessage: the method on every script of an active object, disabled ones included; <paramref name="unbound"/>:
		/// as an event wired in the inspector calls it, a parameter it leaves unbound getting its default.</summary>
		internal static bool Send(GameObject go, string name, object value, bool unbound = false, GameObject sender = null) {
			if (!go.activeInHierarchy) {
				return false;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && !mb.destroyed) {
					MethodInfo m = Pick(Find(mb.GetType(), name), value, true, unbound);
					if (m != null) {
						received = true;
						object result = Run(mb, m, value ?? Own(sender, m));
						if (result is IEnumerator routine) {
							mb.StartCoroutine(routine);
						}
					}
				}
			}
			return received;
		}

		/// <summary>A click wired in the inspector to a method of one component parameter passes the clicked object's own
		/// (a tab its toggle).</summary>
		static object Own(GameObject sender, MethodInfo m) {
			Type type = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
			return sender != null && typeof(Component).IsAssignableFrom(type) ? sender.GetComponent(type) : null;
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object value) {
			try {
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e, mb);
				return null;
			}
		}
	}
}
