// Stands in for the Unity engine: Instantiate's deep copy of an object with its children, components and serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Cloner {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields Unity keeps for a class: public or [SerializeField], not static, readonly or [NonSerialized];
		/// for the engine's own components also the state behind their properties.</summary>
		internal static FieldInfo[] SerializedFields(Type type) {
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) {
				return fields;
			}
			List<FieldInfo> found = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Declared)) {
					bool kept = f.IsPublic || f.IsDefined(typeof(SerializeField), true)
						|| (t.Assembly == typeof(Object).Assembly && f.Name.EndsWith("k__BackingField"));
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && kept
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType)) {
						found.Add(f);
					}
				}
			}
			fields = found.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		internal static Object Clone(Object original) {
			if (original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			if (original is GameObject go) {
				return CloneGameObject(go, map);
			}
			if (original is Component component) {
				CloneGameObject(component.gameObject, map);
				return map[component];
			}
			Object copy = original.Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>Builds the copy outside the scene, copies the fields (references inside the copy point at the copy),
		/// then puts it in the scene, where its scripts wake.</summary>
		static GameObject CloneGameObject(GameObject original, Dictionary<Object, Object> map) {
			GameObject root = Structure(original, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			root.transform.localRotation = original.transform.rotation;
			World.SetAsset(root, false);
			World.ActivationChanged(root, false);
			return root;
		}

		static GameObject Structure(GameObject original, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name, true);
			copy.activeSelfValue = original.activeSelfValue;
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.fieldDepth = original.fieldDepth;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					map[c] = World.Create(copy, c.GetType());
				}
			}
			foreach (Transform child in original.transform.children) {
				Structure(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			copy.isPlaceholder = original.isPlaceholder;
			copy.closed = original.closed;
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in SerializedFields(source.GetType())) {
				if (TryCopy(f.GetValue(source), f.FieldType, map, out object value)) {
					f.SetValue(target, value);
				}
			}
		}

		/// <summary>Copies a value as Unity's serializer would; false for what it doesn't keep.</summary>
		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object copy) {
			copy = null;
			if (value == null) {
				return !type.IsValueType;
			}
			if (value is Object o) {
				copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
				return true;
			}
			Type actual = value.GetType();
			if (actual.IsPrimitive || actual.IsEnum || value is string || actual.IsValueType) {
				copy = value;
				return true;
			}
			if (value is Array array && actual.GetArrayRank() == 1) {
				Type element = actual.GetElementType();
				Array items = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++) {
					if (TryCopy(array.GetValue(i), element, map, out object item)) {
						items.SetValue(item, i);
					}
				}
				copy = items;
				return true;
			}
			if (actual.IsGenericType && actual.GetGenericTypeDefinition() == typeof(List<>)) {
				Type element = actual.GetGenericArguments()[0];
				IList items = (IList)Activator.CreateInstance(actual);
				foreach (object entry in (IList)value) {
					items.Add(TryCopy(entry, element, map, out object item) ? item : null);
				}
				copy = items;
				return true;
			}
			if (actual.IsDefined(typeof(SerializableAttribute), false) && !actual.IsAbstract) {
				// One with no constructor without parameters is made as Unity's serializer makes it, running none.
				copy = actual.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(actual) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(actual);
				CopyFields(value, copy, map);
				return true;
			}
			return false;
		}
	}
}
