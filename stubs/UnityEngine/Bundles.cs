// Stands in for the Unity engine: WWW, AssetBundle and Caching. There is no network: WWW reads local and file://
// paths, and a bundle's assets load as Resources.Load would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	/// <summary>Done once made: a local or file:// path is read; any other address answers with an error.</summary>
	public class WWW : CustomYieldInstruction, IDisposable {
		readonly byte[] data;
		AssetBundle bundle;

		public WWW(string url) {
			this.url = url;
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
			if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				error = "Cannot connect to destination host";
			} else if (!File.Exists(path)) {
				error = "Cannot open file " + path;
			} else {
				data = File.ReadAllBytes(path);
			}
		}

		/// <summary>A post: as a get, the data and headers going nowhere.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url) {
		}

		WWW(string url, AssetBundle bundle) {
			this.url = url;
			this.bundle = bundle;
			data = new byte[0];
		}

		public string url { get; }
		public string error { get; }

		public bool isDone {
			get { return true; }
		}

		public float progress {
			get { return 1f; }
		}

		public override bool keepWaiting {
			get { return false; }
		}

		public byte[] bytes {
			get { return data ?? new byte[0]; }
		}

		public string text {
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public AssetBundle assetBundle {
			// Any file read without error gives a bundle here, named after the file, whatever its
			// bytes; Unity gives null when the data is not an asset bundle.
			get { return bundle ?? (error == null ? bundle = new AssetBundle(Path.GetFileNameWithoutExtension(url)) : null); }
		}

		/// <summary>The bundle at that address, recorded in the cache under that version; its assets come from Resources.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			Caching.Record(url, version);
			string name = url.Substring(url.LastIndexOf('/') + 1);
			int dot = name.IndexOf('.');
			return new WWW(url, new AssetBundle(dot > 0 ? name.Substring(0, dot) : name));
		}

		public void Dispose() {
		}
	}

	public class AssetBundle : Object {
		internal AssetBundle(string name) {
			this.name = name;
		}

		public T LoadAsset<T>(string name) where T : Object {
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type) {
			return Resources.Load(ResourcePath(name), type);
		}

		public bool Contains(string name) {
			return LoadAsset(name, typeof(Object)) != null;
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object {
			AssetBundleRequest request = new AssetBundleRequest(LoadAsset(name, typeof(T)));
			// Finished before it is returned; in Unity the load runs over later frames.
			request.Complete();
			return request;
		}

		public void Unload(bool unloadAllLoadedObjects) {
			// The flag is ignored and loaded assets stay; Unity destroys them when it is true.
			destroyed = true;
		}

		/// <summary>The asset's path inside the bundle's folder ("Assets/.../&lt;bundle&gt;/a/b.prefab" gives "a/b").</summary>
		string ResourcePath(string assetName) {
			string path = assetName.Replace('\\', '/');
			int folder = path.IndexOf("/" + this.name + "/", StringComparison.OrdinalIgnoreCase);
			if (folder >= 0) {
				path = path.Substring(folder + this.name.Length + 2);
			} else if (path.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase)) {
				path = path.Substring("Assets/".Length);
			}
			string extension = Path.GetExtension(path);
			return path.Substring(0, path.Length - extension.Length);
		}
	}

	public class AssetBundleRequest : AsyncOperation {
		readonly Object loaded;

		internal AssetBundleRequest(Object asset) {
			loaded = asset;
		}

		public Object asset {
			get { return loaded; }
		}
	}

	/// <summary>Keeps a record of the bundle versions fetched in this run; each takes the space of the Resources folder its
	/// assets load from.</summary>
	public static class Caching {
		static readonly HashSet<string> cached = new HashSet<string>();

		public static bool ready {
			get { return true; }
		}

		public static long spaceOccupied {
			get {
				long size = 0L;
				foreach (FileInfo file in new DirectoryInfo(EngineHost.ResourcesPath).GetFiles("*", SearchOption.AllDirectories)) {
					size += file.Length;
				}
				return size * cached.Count;
			}
		}

		public static long spaceFree {
			get { return maximumAvailableDiskSpace - spaceOccupied; }
		}

		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;

		public static int expirationDelay { get; set; } = 150 * 24 * 3600;

		public static bool IsVersionCached(string url, int version) {
			return cached.Contains(url + "#" + version);
		}

		public static bool MarkAsUsed(string url, int version) {
			return IsVersionCached(url, version);
		}

		public static bool CleanCache() {
			cached.Clear();
			return true;
		}

		internal static void Record(string url, int version) {
			cached.Add(url + "#" + version);
		}
	}

	public static class SystemInfo {
		public static string deviceName {
			get { return Environment.MachineName; }
		}

		/// <summary>
		/// Fixed values here and for the graphics device below; Unity reports the real device
		/// model, the graphics card name and its memory in megabytes.
		/// </summary>
		public static string deviceModel {
			get { return "Player"; }
		}

		public static string operatingSystem {
			get { return Environment.OSVersion.ToString(); }
		}

		public static string processorType {
			get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); }
		}

		public static int processorCount {
			get { return Environment.ProcessorCount; }
		}

		public static int systemMemorySize {
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static string graphicsDeviceName {
			get { return "Null Device"; }
		}

		public static int graphicsMemorySize {
			get { return 0; }
		}
	}

	public static class QualitySettings {
		static int level = 2;

		public static string[] names {
			get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
		}

		public static int vSyncCount { get; set; } = 1;

		public static int GetQualityLevel() {
			return level;
		}

		public static void SetQualityLevel(int index) {
			level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}
}
