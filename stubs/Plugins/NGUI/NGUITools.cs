// Stands in for NGUI's NGUITools: helpers for objects of the UI.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Destroys the object; a GameObject leaves its parent at once, so the parent's child count drops now.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	/// <summary>
	/// Widgets find their panel when asked, so a new parent needs nothing recomputed.
	/// </summary>
	public static void MarkParentAsChanged(GameObject go)
	{
	}

	/// <summary>
	/// Puts every object below the transform on the layer.
	/// </summary>
	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}
}
