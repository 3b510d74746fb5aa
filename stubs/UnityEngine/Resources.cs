// Stands in for the Unity engine: UnityEngine.Resources, loading from the Resources folder beside the build output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	/// <summary>Loads <c>Resources/&lt;path&gt;.*</c>: a TextAsset from a text file, a prefab (a GameObject) from
	/// <c>&lt;path&gt;.prefab</c>, a file naming the component classes of its root, one a line (and lines
	/// <c>child/path: Components &gt; Method</c> for its children and their clicks, <c>field = child/path, ...</c> for
	/// an array or list the inspector wires, <c>child/path.events = State: Function(text), ...</c> for the events an Animator's missing clips raise, <c>child/path.field = value</c> and <c>field = value</c> for a value the inspector sets, <c>closed</c> for a root that has only the components and the objects under it that the file names); art (textures, sprites,
	/// materials, sounds, clips) is a blank placeholder that keeps its name. Each asset is loaded once.</summary>
	public static class Resources {
		/// <summary>Sends a click on its object on to a method of another object's scripts: the inspector's wiring
		/// of a button in a prefab file (not a Unity type).</summary>
		internal sealed class ClickRelay : MonoBehaviour {
			[SerializeField] internal GameObject target;
			[SerializeField] internal string method;

			void OnClick() {
				Transform t = gameObject == target ? transform : transform.parent;
				while (target != null && t.gameObject != target && !Messages.Send(t.gameObject, method, null, true, gameObject)) {
					t = t.parent;
				}
				if (target != null && t.gameObject == target && !Messages.Send(target, method, null, true, gameObject)) {
					Debug.LogError("SendMessage " + method + " has no receiver!");
				}
			}

			/// <summary>An input field's change (NGUI's UIInput raises its onChange so) goes on as its click would.</summary>
			void OnChange() {
				OnClick();
			}
		}

		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			path = path.Replace('\\', '/').Trim('/');
			bool wantsPrefab = systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance);
			if (wantsPrefab || systemTypeInstance == typeof(Object)) {
				GameObject prefab = Prefab(path);
				if (prefab != null) {
					return systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object) ? prefab : prefab.GetComponent(systemTypeInstance);
				}
				if (wantsPrefab) {
					return null;
				}
			}
			if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object)) {
				return Text(path);
			}
			return Art(path, systemTypeInstance);
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object {
			ResourceRequest request = new ResourceRequest(Load(path, typeof(T)));
			request.Complete();
			return request;
		}

		/// <summary>Every loaded asset and every scene object (inactive ones included) of that type.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (Object asset in loaded.Values) {
				if (asset is T t && asset != null) {
					found.Add(t);
				}
			}
			foreach (GameObject go in World.SceneObjects()) {
				if (go is T t) {
					found.Add(t);
				}
				foreach (Component c in go.components) {
					if (c is T tc) {
						found.Add(tc);
					}
				}
			}
			return found.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() {
			AsyncOperation operation = new AsyncOperation();
			operation.Complete();
			return operation;
		}

		#region Files

		static GameObject Prefab(string path) {
			string key = path + "|prefab";
			if (loaded.TryGetValue(key, out Object cached) && cached != null) {
				return (GameObject)cached;
			}
			string file = FindFile(path, ".prefab");
			if (file == null) {
				return null;
			}
			List<Type> components = new List<Type>();
			List<string> childLines = new List<string>();
			bool closed = false;
			foreach (string line in File.ReadAllLines(file)) {
				string name = line.Trim();
				if (name.Length == 0 || name.StartsWith("#")) {
					continue;
				}
				if (name == "closed") {
					closed = true;
					continue;
				}
				if (name.IndexOf(':') >= 0 || name.IndexOf('>') >= 0 || name.IndexOf('=') >= 0) {
					childLines.Add(name);
					continue;
				}
				Type type = FindType(name);
				if (type == null) {
					Debug.LogError("Prefab " + path + " names an unknown class: " + name);
				} else {
					components.Add(type);
				}
			}
			GameObject prefab = Placeholder(Path.GetFileNameWithoutExtension(file), components, true);
			foreach (string line in childLines) {
				if (line.IndexOf('=') < 0) {
					Child(prefab, line, path);
				}
			}
			foreach (string line in childLines) {
				if (line.IndexOf('=') >= 0) {
					Wire(prefab, line);
				}
			}
			prefab.closed = closed;
			loaded[key] = prefab;
			return prefab;
		}

		/// <summary>A prefab line <c>child/path: Component, Component &gt; Method</c>: the child at that path with those
		/// components, and a click on it (the OnClick message; an input field's change, OnChange) sent on to <c>Method</c> of the nearest scripts that have it
		/// on the way up to the root (the root's, or a slot's own), as a button wired in the inspector would; either part
		/// may be left out.</summary>
		static void Child(GameObject root, string line, string path) {
			string method = null;
			int arrow = line.IndexOf('>');
			if (arrow >= 0) {
				method = line.Substring(arrow + 1).Trim();
				line = line.Substring(0, arrow);
			}
			int colon = line.IndexOf(':');
			GameObject child = root.transform.Find(line.Substring(0, colon >= 0 ? colon : line.Length).Trim()).gameObject;
			if (colon >= 0) {
				foreach (string part in line.Substring(colon + 1).Split(',')) {
					Type type = FindType(part.Trim());
					if (type == null) {
						Debug.LogError("Prefab " + path + " names an unknown class: " + part.Trim());
					} else {
						BlankFonts(child.GetComponent(type) ?? child.AddComponent(type));
					}
				}
			}
			if (!string.IsNullOrEmpty(method)) {
				ClickRelay relay = child.AddComponent<ClickRelay>();
				relay.target = root;
				relay.method = method;
			}
		}

		/// <summary>A font is missing art: a component that a prefab file names (a label) has a blank placeholder one.</summary>
		static void BlankFonts(Component component) {
			if (component == null) {
				return;
			}
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (field.FieldType == typeof(Font) && field.GetValue(component) == null) {
					field.SetValue(component, Art(field.Name, typeof(Font)));
				}
			}
		}

		/// <summary>A prefab line <c>field = child/path, child/path</c>: the array or list field of that name on the root's scripts
		/// holds those children (or their components of the array's type), as the inspector wires a list, and a field of one
		/// object or component holds the one named (<c>field =</c> with no path: the root's); a line
		/// <c>child/path.field = value</c> sets a number, flag, text, enum or vector (<c>x, y, z</c>) field of that child's
		/// components, or an object's field to the child of the root at that path that the file names (<c>RulesInfo.Locale =
		/// RulesInfo</c>), else to the asset of that path (an atlas: <c>icon.atlas = Atlases/HUDAtlas</c>);
		/// <c>child/path.active = False</c> leaves that child inactive until the code shows it; and
		/// <c>field = value</c> one of the root's, as the inspector does (a field of serialized objects takes them in JSON;
		/// <c>child/path.events = State: Function(text), ...; State: ...</c>: the events its Animator's missing clips raise).</summary>
		static void Wire(GameObject root, string line) {
			int equals = line.IndexOf('=');
			string name = line.Substring(0, equals).Trim();
			string text = line.Substring(equals + 1).Trim();
			int dot = name.LastIndexOf('.');
			if (dot >= 0 && name.Substring(dot + 1) == "active") {
				root.transform.Find(name.Substring(0, dot)).gameObject.activeSelfValue = bool.Parse(text);
				return;
			}
			if (dot >= 0) {
				foreach (Component component in root.transform.Find(name.Substring(0, dot)).GetComponents<Component>()) {
					FieldInfo field = component.GetType().GetField(name.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					Transform named = typeof(Object).IsAssignableFrom(field?.FieldType) ? Named(root.transform, text) : null;
					if (named != null) {
						field.SetValue(component, field.FieldType == typeof(GameObject) ? named.gameObject : (object)named.GetComponent(field.FieldType));
					} else if (field != null) {
						field.SetValue(component, Value(text, field.FieldType));
					}
				}
				return;
			}
			foreach (Component component in root.GetComponents<Component>()) {
				FieldInfo field = component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				bool list = field != null && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>);
				if (field == null) {
					continue;
				}
				if (field.FieldType.IsValueType || field.FieldType == typeof(string)) {
					field.SetValue(component, Value(text, field.FieldType));
					continue;
				}
				string[] paths = line.Substring(equals + 1).Split(',');
				if (!field.FieldType.IsArray && !list) {
					GameObject one = root.transform.Find(paths[0].Trim()).gameObject;
					field.SetValue(component, field.FieldType == typeof(GameObject) ? (object)one : one.GetComponent(field.FieldType));
					continue;
				}
				Type element = list ? field.FieldType.GetGenericArguments()[0] : field.FieldType.GetElementType();
				Array value = Array.CreateInstance(element, paths.Length);
				for (int i = 0; i < paths.Length; i++) {
					GameObject child = root.transform.Find(paths[i].Trim()).gameObject;
					value.SetValue(element == typeof(GameObject) ? (object)child : child.GetComponent(element), i);
				}
				field.SetValue(component, list ? Activator.CreateInstance(field.FieldType, value) : value);
			}
		}

		/// <summary>The child at that path that is there already, none made blank for the lookup.</summary>
		static Transform Named(Transform t, string path) {
			foreach (string part in path.Split('/')) {
				t = t?.children.Find(child => child.name == part);
			}
			return t;
		}

		static object Value(string text, Type type) {
			if (type == typeof(Vector3)) {
				string[] xyz = text.Split(',');
				return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
			}
			return typeof(Object).IsAssignableFrom(type) ? Load(text, type)
				: type.IsEnum ? Enum.Parse(type, text)
				: typeof(IConvertible).IsAssignableFrom(type) ? Convert.ChangeType(text, type, CultureInfo.InvariantCulture)
				: System.Text.Json.JsonSerializer.Deserialize(text, type, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
		}

		static TextAsset Text(string path) {
			string key = path + "|text";
			if (loaded.TryGetValue(key, out Object cached) && cached != null) {
				return (TextAsset)cached;
			}
			string file = FindFile(path, null);
			if (file == null) {
				return null;
			}
			TextAsset asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			loaded[key] = asset;
			return asset;
		}

		static Object Art(string path, Type type) {
			string key = path + "|" + type.FullName;
			if (loaded.TryGetValue(key, out Object cached) && cached != null) {
				return cached;
			}
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) {
				return null;
			}
			Object art = (Object)Activator.CreateInstance(type, true);
			art.name = Path.GetFileName(path);
			loaded[key] = art;
			return art;
		}

		/// <summary>The file <c>&lt;path&gt;.&lt;ext&gt;</c> under the Resources folder, names matched without regard to case;
		/// with no extension given, any extension but <c>.prefab</c>.</summary>
		static string FindFile(string path, string extension) {
			string dir = EngineHost.ResourcesPath;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++) {
				if (!Directory.Exists(dir)) {
					return null;
				}
				string next = null;
				foreach (string d in Directory.GetDirectories(dir)) {
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) {
						next = d;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				dir = next;
			}
			if (!Directory.Exists(dir)) {
				return null;
			}
			string last = parts[parts.Length - 1];
			foreach (string f in Directory.GetFiles(dir)) {
				string ext = Path.GetExtension(f);
				if (string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase)
					&& (extension == null ? !string.Equals(ext, ".prefab", StringComparison.OrdinalIgnoreCase) : string.Equals(ext, extension, StringComparison.OrdinalIgnoreCase))) {
					return f;
				}
			}
			return null;
		}

		#endregion

		/// <summary>A placeholder root with those components: a prefab asset outside the scene, or an object in it
		/// whose scripts wake at once.</summary>
		internal static GameObject Placeholder(string name, IEnumerable<Type> components, bool asset) {
			GameObject go = new GameObject(name, true);
			go.isPlaceholder = true;
			foreach (Type type in components) {
				go.AddComponent(type);
			}
			if (!asset) {
				World.SetAsset(go, false);
				World.ActivationChanged(go, false);
			}
			return go;
		}

		/// <summary>A component class by full or plain name in the loaded assemblies.</summary>
		internal static Type FindType(string name) {
			if (types.TryGetValue(name, out Type found)) {
				return found;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] all;
				try {
					all = assembly.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					all = e.Types;
				}
				foreach (Type t in all) {
					if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) {
						found = t;
						break;
					}
				}
				if (found != null) {
					break;
				}
			}
			types[name] = found;
			return found;
		}

		internal static void Reset() {
			loaded.Clear();
		}
	}

	public class ResourceRequest : AsyncOperation {
		readonly Object loadedAsset;

		internal ResourceRequest(Object asset) {
			loadedAsset = asset;
		}

		public Object asset {
			get { return loadedAsset; }
		}
	}

	public class TextAsset : Object {
		readonly byte[] data;

		public TextAsset() : this(new byte[0]) {
		}

		internal TextAsset(byte[] data) {
			this.data = data;
		}

		public string text {
			get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
		}

		public byte[] bytes {
			get { return data; }
		}

		public override string ToString() {
			return text;
		}
	}
}
