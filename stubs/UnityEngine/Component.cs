// Stands in for the Unity engine: UnityEngine.Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine {
	/// <summary>
	/// Each component takes its object from World.constructingFor when it is built and forwards
	/// tag, lookup and message calls to that object, while MonoBehaviour hands its coroutines to
	/// Coroutines.
	/// </summary>
	public class Component : Object {
		internal GameObject owner;

		public Component() {
			owner = World.constructingFor;
		}

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner != null ? owner.transform : null; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag) { return owner.CompareTag(tag); }

		/// <summary>
		/// A component missing here may be made on demand by the owner's GetComponent, which falls
		/// back to Placeholders.MakeComponent, whereas Unity returns null.
		/// </summary>
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type t) { return owner.GetComponentInChildren(t); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type t) { return owner.GetComponentInParent(t); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }

		internal override void OnDestroyed() {
			if (owner != null) {
				World.RemoveExact(owner.components, this);
			}
		}
	}

	public class Behaviour : Component {
		[SerializeField]
		bool m_Enabled = true;

		/// <summary>Enabled scripts get Start, Update and the other frame messages; toggling calls OnEnable or OnDisable.</summary>
		public bool enabled {
			get { return m_Enabled; }
			set { World.SetEnabled(this, value); }
		}

		internal bool enabledValue {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isActiveAndEnabled {
			get { return m_Enabled && owner != null && owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool onEnabled;
		internal bool started;

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) {
			Debug.Log(message);
		}

		#region Coroutines

		/// <summary>Runs the routine now up to its first yield, then each frame as its yields allow.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) {
				throw new NullReferenceException("routine is null");
			}
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator routine = Messages.Invoke(this, methodName, value) as IEnumerator;
			if (routine == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine) {
			Coroutines.Stop(this, c => c == routine);
		}

		public void StopCoroutine(IEnumerator routine) {
			Coroutines.Stop(this, c => c.Root == routine);
		}

		public void StopCoroutine(string methodName) {
			Coroutines.Stop(this, c => c.MethodName == methodName);
		}

		public void StopAllCoroutines() {
			Coroutines.Stop(this, c => true);
		}

		#endregion
	}
}
