// Stands in for the Unity engine: colliders, rigidbodies and Physics. Bodies move by their velocity and gravity
// each fixed step; colliders whose world boxes come to overlap send OnTriggerEnter or OnCollisionEnter (no bounce,
// no pushing apart); a raycast hits only the collider of what the player taps.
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

		/// <summary>Its box in the world: its middle, and its three half edges along its object's axes.</summary>
		internal Vector3[] WorldBox() {
			Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Quaternion rotation = transform.rotation;
			return new[] { transform.TransformPoint(center), rotation * Vector3.right * half.x, rotation * Vector3.up * half.y, rotation * Vector3.forward * half.z };
		}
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

		/// <summary>The force moves the body and turns it about its position, as a solid box of its first box collider
		/// weighing its mass turns.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
			AddForce(force, mode);
			BoxCollider box = GetComponentInChildren<BoxCollider>();
			if (isKinematic || box == null) {
				return;
			}
			Vector3 s = Vector3.Scale(box.size, box.transform.lossyScale);
			Vector3 inertia = new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (mass / 12f);
			Vector3 torque = box.transform.InverseTransformDirection(Vector3.Cross(position - transform.position, force));
			Vector3 turn = box.transform.TransformDirection(new Vector3(torque.x / inertia.x, torque.y / inertia.y, torque.z / inertia.z));
			angularVelocity += mode == ForceMode.Force ? turn * Time.fixedDeltaTime : turn;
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

		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		/// <summary>The pairs that overlapped at the last step: they entered then.</summary>
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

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
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) {
			if (ignore) {
				ignored.Add((collider1, collider2));
				ignored.Add((collider2, collider1));
			} else {
				ignored.Remove((collider1, collider2));
				ignored.Remove((collider2, collider1));
			}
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

		/// <summary>Moves every body in the scene one fixed step, then sends the enter messages of the box colliders that
		/// came to overlap: a body's with another body's or with a trigger (a blank collider has no shape).</summary>
		internal static void Simulate(float dt) {
			List<BoxCollider> colliders = new List<BoxCollider>();
			foreach (GameObject go in World.SceneObjects()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is Rigidbody body) {
							body.Step(dt);
						} else if (c is BoxCollider collider && collider.enabled) {
							colliders.Add(collider);
						}
					}
				}
			}
			ignored.RemoveWhere(pair => pair.Item1 == null || pair.Item2 == null);
			HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
			Rigidbody[] bodies = colliders.ConvertAll(collider => collider.attachedRigidbody).ToArray();
			Vector3[][] boxes = colliders.ConvertAll(collider => collider.WorldBox()).ToArray();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = 0; j < colliders.Count && bodies[i] != null; j++) {
					(Collider, Collider) pair = (colliders[i], colliders[j]);
					if (bodies[i] != bodies[j] && (bodies[j] == null ? colliders[j].isTrigger : i < j) && Overlap(boxes[i], boxes[j]) && !ignored.Contains(pair)) {
						overlapping.Add(pair);
						overlapping.Add((colliders[j], colliders[i]));
						if (!touching.Contains(pair)) {
							Enter(colliders[i], colliders[j], boxes[i], boxes[j]);
						}
					}
				}
			}
			touching = overlapping;
		}

		/// <summary>Two boxes overlap unless an axis of either, or a cross of one axis of each, parts them.</summary>
		static bool Overlap(Vector3[] a, Vector3[] b) {
			List<Vector3> axes = new List<Vector3> { a[1], a[2], a[3], b[1], b[2], b[3] };
			for (int i = 1; i <= 3; i++) {
				for (int j = 1; j <= 3; j++) {
					Vector3 cross = Vector3.Cross(a[i], b[j]);
					if (cross.sqrMagnitude > 1e-6f * a[i].sqrMagnitude * b[j].sqrMagnitude) {
						axes.Add(cross);
					}
				}
			}
			foreach (Vector3 axis in axes) {
				if (Mathf.Abs(Vector3.Dot(b[0] - a[0], axis)) > Radius(a, axis) + Radius(b, axis)) {
					return false;
				}
			}
			return true;
		}

		static float Radius(Vector3[] box, Vector3 axis) {
			return Mathf.Abs(Vector3.Dot(box[1], axis)) + Mathf.Abs(Vector3.Dot(box[2], axis)) + Mathf.Abs(Vector3.Dot(box[3], axis));
		}

		/// <summary>Where two boxes touch: the middle of the corners of each inside the other, else between their middles.</summary>
		static Vector3 Contact(Vector3[] a, Vector3[] b) {
			Vector3 sum = Vector3.zero;
			int count = 0;
			foreach (Vector3[][] boxes in new[] { new[] { a, b }, new[] { b, a } }) {
				Vector3[] box = boxes[0], other = boxes[1];
				for (int corner = 0; corner < 8; corner++) {
					Vector3 p = box[0] + ((corner & 1) == 0 ? -box[1] : box[1]) + ((corner & 2) == 0 ? -box[2] : box[2]) + ((corner & 4) == 0 ? -box[3] : box[3]);
					if (Inside(other, p)) {
						sum += p;
						count++;
					}
				}
			}
			return count > 0 ? sum / count : (a[0] + b[0]) * 0.5f;
		}

		static bool Inside(Vector3[] box, Vector3 point) {
			for (int i = 1; i <= 3; i++) {
				if (Mathf.Abs(Vector3.Dot(point - box[0], box[i])) > box[i].sqrMagnitude) {
					return false;
				}
			}
			return true;
		}

		/// <summary>OnTriggerEnter when either is a trigger, else OnCollisionEnter where they touch, to each collider's
		/// object and its body's.</summary>
		static void Enter(Collider a, Collider b, Vector3[] boxA, Vector3[] boxB) {
			if (a.isTrigger || b.isTrigger) {
				Send(a, "OnTriggerEnter", b);
				Send(b, "OnTriggerEnter", a);
				return;
			}
			ContactPoint[] contacts = { new ContactPoint { point = Contact(boxA, boxB) } };
			Vector3 velocity = Velocity(a) - Velocity(b);
			Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = contacts, relativeVelocity = velocity });
			Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = contacts, relativeVelocity = -velocity });
		}

		static Vector3 Velocity(Collider collider) {
			Rigidbody body = collider.attachedRigidbody;
			return body == null ? Vector3.zero : body.velocity;
		}

		static void Send(Collider collider, string message, object value) {
			if (collider == null) {
				return;
			}
			Rigidbody body = collider.attachedRigidbody;
			collider.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != collider.gameObject) {
				body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
