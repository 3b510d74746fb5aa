// Stands in for the Unity engine: UnityEngine.Camera, projection math between world, viewport and screen.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;

		/// <summary>
		/// Read-only and always the whole screen's ratio here; Unity lets it be set and otherwise
		/// uses the camera's own viewport.
		/// </summary>
		public float aspect {
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>The first enabled camera tagged "MainCamera"; failing one, the first on a placeholder, whose tag,
		/// set in the editor, is unknown.</summary>
		public static Camera main {
			get {
				Camera[] cameras = allCameras;
				foreach (Camera camera in cameras) {
					if (camera.CompareTag("MainCamera")) {
						return camera;
					}
				}
				foreach (Camera camera in cameras) {
					if (camera.gameObject.isPlaceholder) {
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>The enabled cameras on active objects, the one drawn last first.</summary>
		public static Camera[] allCameras {
			get {
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in World.SceneObjects()) {
					foreach (Component c in go.components) {
						if (c is Camera camera && camera.isActiveAndEnabled) {
							cameras.Add(camera);
						}
					}
				}
				cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
				return cameras.ToArray();
			}
		}

		#region Projection

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (halfHeight == 0f) {
				return new Vector3(0.5f, 0.5f, p.z);
			}
			return new Vector3(0.5f + p.x / (halfHeight * aspect) * 0.5f, 0.5f + p.y / halfHeight * 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 p = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position) {
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 viewport = ScreenToViewportPoint(position);
			viewport.z = nearClipPlane;
			Vector3 origin = ViewportToWorldPoint(viewport);
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}

		#endregion

		/// <summary>Where the object shows on screen: through the main camera, else the front one, that draws its layer;
		/// else the screen's centre.</summary>
		internal static Vector3 ScreenPointOf(GameObject go) {
			List<Camera> cameras = new List<Camera>(allCameras);
			cameras.Insert(0, main);
			foreach (Camera camera in cameras) {
				if (camera != null && (camera.cullingMask & (1 << go.layer)) != 0) {
					Vector3 p = camera.WorldToScreenPoint(go.transform.position);
					return new Vector3(p.x, p.y, 0f);
				}
			}
			return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		}
	}
}
