// Stands in for NGUI's UICamera: hands the player's taps to the tapped object as NGUI's press and click messages.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// A touch or the mouse, and the object it is on.
	/// </summary>
	public class MouseOrTouch
	{
		public GameObject current;
	}

	private static readonly List<UICamera> list = new List<UICamera>();
	private static bool listening;

	/// <summary>
	/// The object last tapped; the pointer stays on it until it is over another, or over none (a drag or a wheel turn
	/// over the world).
	/// </summary>
	public static GameObject hoveredObject;

	/// <summary>
	/// The touch whose messages are being sent; null between them.
	/// </summary>
	public static MouseOrTouch currentTouch;

	/// <summary>
	/// Whether the pointer is on an object of a UI hierarchy.
	/// </summary>
	public static bool isOverUI
	{
		get { return hoveredObject != null && hoveredObject.GetComponentInParent<UIRoot>() != null; }
	}

	private void OnEnable()
	{
		list.Add(this);
		if (!listening)
		{
			listening = true;
			EngineHost.Tapped += OnTapped;
			EngineHost.Hovered += go => hoveredObject = go;
		}
	}

	private void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// While a UICamera is enabled, a tap sends OnPress(true), OnPress(false) and OnClick to the tapped object;
	/// an object whose collider is off (a disabled button) takes none, as NGUI's raycast misses it.
	/// </summary>
	private static void OnTapped(GameObject go)
	{
		list.RemoveAll(cam => cam == null || !cam.isActiveAndEnabled);
		if (list.Count == 0 || go == null || System.Array.Exists(go.GetComponents<Collider>(), col => !col.enabled))
		{
			return;
		}
		hoveredObject = go;
		currentTouch = new MouseOrTouch { current = go };
		try
		{
			Notify(go, "OnPress", true);
			Notify(go, "OnPress", false);
			Notify(go, "OnClick", null);
		}
		finally
		{
			currentTouch = null;
		}
	}

	private static void Notify(GameObject go, string message, object value)
	{
		if (go != null && go.activeInHierarchy)
		{
			if (value == null)
			{
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
