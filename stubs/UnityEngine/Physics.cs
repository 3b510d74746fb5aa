// Stands in for the Unity engine: colliders, rigidbodies and Physics. Bodies move by their velocity and gravity
// each fixed step; there is no collision geometry, so a raycast hits only the collider of what the player taps.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode {
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation {
		None,
		Interpolate,
		Extrapolate
	}

	public enum PhysicMaterialCombine {
		Average = 0,
		Multiply = 1,
		Minimum = 2,
		Maximum = 3
	}

	public class PhysicMaterial : Object {
		public float bounciness { get; set; }
		public PhysicMaterialCombine bounceCombine { get; set; }
	}

	public class Collider : Component {
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		bool m_IsTrigger;

		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger {
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public PhysicMaterial material { get; set; }

		public Rigidbody attachedRigidbody {
			get { return GetComponentInParent<Rigidbody>(); }
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public RigidbodyInterpolation interpolation { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force) {
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			if (isKinematic) {
				return;
			}
			switch (mode) {
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			}
		}

		/// <summary>The force moves the body; the turn it would give about the centre is not simulated.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
			AddForce(force, mode);
		}

		/// <summary>One fixed step: gravity, drag, then the move, within the constraints.</summary>
		internal void Step(float dt) {
			if (isKinematic) {
				return;
			}
			Vector3 v = velocity;
			if (useGravity) {
				v += Physics.gravity * dt;
			}
			v *= Mathf.Clamp01(1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += v * dt;
			Vector3 w = angularVelocity * (dt * Mathf.Rad2Deg);
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			if (w.sqrMagnitude > 0f) {
				transform.rotation = Quaternion.Euler(w) * transform.rotation;
			}
		}
	}

	public struct ContactPoint {
		public Vector3 point { get; internal set; }
	}

	public class Collision {
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct LayerMask {
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		/// <summary>Unity's built-in layers; any other name gets the next free user layer (8 and up) the first time.</summary>
		public static int NameToLayer(string layerName) {
			int layer = names.IndexOf(layerName);
			if (layer < 0 && !string.IsNullOrEmpty(layerName) && names.Count < 32) {
				names.Add(layerName);
				layer = names.Count - 1;
			}
			return layer;
		}
	}

	public static class Physics {
		public const int DefaultRaycastLayers = -5;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		/// <summary>Hits the collider of the object the player taps (or of its nearest parent with one) while the touch
		/// lasts, when its layer is in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			Collider collider = TappedCollider(layerMask);
			if (collider == null) {
				return false;
			}
			hitInfo.collider = collider;
			hitInfo.point = collider.transform.position;
			hitInfo.distance = Vector3.Distance(ray.origin, hitInfo.point);
			hitInfo.normal = -ray.direction;
			return true;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
			return Raycast(ray, out RaycastHit hit, maxDistance, layerMask) ? new[] { hit } : new RaycastHit[0];
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			return Raycast(ray, out hitInfo, maxDistance, layerMask);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) {
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) {
		}

		internal static Collider TappedCollider(int layerMask) {
			GameObject tapped = Input.tapped;
			if (tapped == null || !tapped.activeInHierarchy) {
				return null;
			}
			for (Transform t = tapped.transform; t != null; t = t.parent) {
				foreach (Component c in t.gameObject.components) {
					if (c is Collider collider && collider.enabled) {
						return InMask(t.gameObject, layerMask) ? collider : null;
					}
				}
			}
			if (tapped.isPlaceholder) {
				return tapped.AddComponent<BoxCollider>();
			}
			return null;
		}

		/// <summary>A placeholder's layer, set in the editor, is unknown: it is in every mask.</summary>
		static bool InMask(GameObject go, int layerMask) {
			return go.isPlaceholder || (layerMask & (1 << go.layer)) != 0;
		}

		/// <summary>Moves every body in the scene one fixed step.</summary>
		internal static void Simulate(float dt) {
			foreach (GameObject go in World.SceneObjects()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is Rigidbody body) {
							body.Step(dt);
						}
					}
				}
			}
		}
	}
}
