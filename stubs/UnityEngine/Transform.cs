// Stands in for the Unity engine: UnityEngine.Transform, position, rotation, scale and the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		[SerializeField]
		Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField]
		Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField]
		Vector3 m_LocalScale = Vector3.one;

		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		#region Local and world placement

		public Vector3 localPosition {
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation {
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale {
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles {
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 position) {
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
		}

		static float Divide(float value, float scale) {
			return scale == 0f ? 0f : value / scale;
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction) {
			return Quaternion.Inverse(rotation) * direction;
		}

		public void Rotate(Vector3 eulerAngles) {
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo) {
			Quaternion by = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) {
				m_LocalRotation = m_LocalRotation * by;
			} else {
				rotation = by * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Translate(Vector3 translation) {
			position += rotation * translation;
		}

		public void LookAt(Transform target) {
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition) {
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f) {
				rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}

		#endregion

		#region Hierarchy

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public void SetParent(Transform parent) {
			SetParent(parent, true);
		}

		/// <summary>Moves this object under <paramref name="parent"/>, keeping its world placement unless told otherwise.</summary>
		public void SetParent(Transform parent, bool worldPositionStays) {
			if (parent == this || (parent != null && parent.IsChildOf(this))) {
				Debug.LogError("A transform can't be its own parent or child.");
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) {
				World.RemoveExact(parentTransform.children, this);
			}
			parentTransform = parent;
			if (parent != null) {
				parent.children.Add(this);
				if (parent.gameObject.isAsset != gameObject.isAsset) {
					World.SetAsset(gameObject, parent.gameObject.isAsset);
				}
			}
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
				m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			World.ActivationChanged(gameObject, wasActive);
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public int GetSiblingIndex() {
			return parentTransform == null ? World.IndexOfExact(World.Roots(), gameObject) : World.IndexOfExact(parentTransform.children, this);
		}

		/// <summary>
		/// A root object is left where it is, unlike Unity, which also reorders objects at the top
		/// of the scene.
		/// </summary>
		public void SetSiblingIndex(int index) {
			if (parentTransform != null) {
				World.RemoveExact(parentTransform.children, this);
				parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
			}
		}

		public void SetAsFirstSibling() {
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling() {
			SetSiblingIndex(int.MaxValue);
		}

		public bool IsChildOf(Transform parent) {
			for (Transform t = this; t != null; t = t.parentTransform) {
				if (t == parent) {
					return true;
				}
			}
			return false;
		}

		public void DetachChildren() {
			foreach (Transform child in children.ToArray()) {
				child.SetParent(null, true);
			}
		}

		/// <summary>A child by name, or a descendant by path ("a/b/c"); on a placeholder a missing one is made blank.</summary>
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) {
					continue;
				}
				Transform next = null;
				foreach (Transform child in t.children) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if (next == null) {
					next = Placeholders.MakeChild(t, part);
					if (next == null) {
						return null;
					}
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		#endregion
	}

	public enum Space {
		World,
		Self
	}
}
