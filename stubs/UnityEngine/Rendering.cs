// Stands in for the Unity engine: renderers, audio, terrain, lights and render settings. They keep what the
// code sets and reads back; nothing is drawn or heard.
using System;

namespace UnityEngine {
	public class Renderer : Component {
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		Material[] shared = new Material[0];
		Material[] instances;

		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial {
			get { return shared.Length > 0 ? shared[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}

		public Material[] sharedMaterials {
			get { return (Material[])shared.Clone(); }
			set {
				shared = value ?? new Material[0];
				instances = null;
			}
		}

		/// <summary>This renderer's own copies of its shared materials, made on first use.</summary>
		public Material[] materials {
			get {
				if (instances == null) {
					instances = Array.ConvertAll(shared, m => m == null ? null : new Material(m));
					if (instances.Length == 0) {
						instances = new[] { new Material() };
					}
				}
				return (Material[])instances.Clone();
			}
			set {
				shared = value ?? new Material[0];
				instances = (Material[])shared.Clone();
			}
		}

		public Material material {
			get { return materials[0]; }
			set { materials = new[] { value }; }
		}
	}

	public class Mesh : Object {
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh { get; set; }

		public Mesh mesh {
			// Returns the shared mesh itself, unlike Unity, where reading mesh gives this filter
			// its own copy of the shared mesh.
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Bounds localBounds { get; set; }
	}

	public class TrailRenderer : Renderer {
		public bool autodestruct { get; set; }
	}

	public class AudioSource : Behaviour {
		float playedAt = float.NegativeInfinity;

		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		/// <summary>True from Play for the clip's length, or until Stop when it loops.</summary>
		public bool isPlaying {
			get { return clip != null && Time.time >= playedAt && (loop || Time.time < playedAt + clip.length); }
		}

		public void Play() {
			playedAt = Time.time;
		}

		public void Stop() {
			playedAt = float.NegativeInfinity;
		}

		/// <summary>
		/// Ignores the clip and changes nothing, so isPlaying stays as it was, unlike Unity, which
		/// plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip) {
		}
	}

	[Serializable]
	public class SplatPrototype {
		public Texture2D texture { get; set; }
		public Vector2 tileSize { get; set; } = new Vector2(15f, 15f);
	}

	public class TerrainData : Object {
		public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];
	}

	public static class RenderSettings {
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	/// <summary>Editor drawing: the player draws nothing.</summary>
	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawRay(Vector3 from, Vector3 direction) {
		}

		public static void DrawCube(Vector3 center, Vector3 size) {
		}

		public static void DrawSphere(Vector3 center, float radius) {
		}

		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}
}
