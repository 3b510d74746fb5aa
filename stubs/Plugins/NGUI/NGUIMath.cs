// Stands in for NGUI's NGUIMath: rectangle and bounds arithmetic of the UI.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// A pixel rectangle of a texture (y from the top) as texture coordinates (0..1, y from the bottom).
	/// </summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0)
		{
			return rect;
		}
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}

	/// <summary>
	/// The bounds of the active widgets under the transform, in its own space.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		bool any = false;
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget widget in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!widget.enabled)
			{
				continue;
			}
			foreach (Vector3 corner in widget.worldCorners)
			{
				Vector3 point = trans.InverseTransformPoint(corner);
				if (any)
				{
					bounds.Encapsulate(point);
				}
				else
				{
					bounds = new Bounds(point, Vector3.zero);
					any = true;
				}
			}
		}
		return bounds;
	}
}
