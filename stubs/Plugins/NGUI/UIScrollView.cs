// Stands in for NGUI's UIScrollView: a clipped panel whose content moves inside the clip region.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// The motion the game gives the content; the player does not drag, so nothing adds to it.
	/// </summary>
	public Vector3 currentMomentum = Vector3.zero;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>
	/// Puts the content's top left corner at the region's top left, along each way the content is larger than the region.
	/// </summary>
	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		Bounds content;
		Bounds view;
		if (Measure(out content, out view))
		{
			float x = content.size.x > view.size.x ? view.min.x - content.min.x : 0f;
			float y = content.size.y > view.size.y ? view.max.y - content.max.y : 0f;
			MoveContent(new Vector3(x, y, 0f));
		}
	}

	/// <summary>
	/// Moves the content back the least way that puts it inside the region (or, when larger, over
	/// all of it); true when it moved.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds content;
		Bounds view;
		if (!Measure(out content, out view))
		{
			return false;
		}
		Vector3 offset = new Vector3(Restrict(content.min.x, content.max.x, view.min.x, view.max.x), Restrict(content.min.y, content.max.y, view.min.y, view.max.y), 0f);
		if (offset == Vector3.zero)
		{
			return false;
		}
		currentMomentum = Vector3.zero;
		MoveContent(offset);
		return true;
	}

	private static float Restrict(float min, float max, float viewMin, float viewMax)
	{
		bool fits = max - min <= viewMax - viewMin;
		if (fits ? min < viewMin : min > viewMin)
		{
			return viewMin - min;
		}
		if (fits ? max > viewMax : max < viewMax)
		{
			return viewMax - max;
		}
		return 0f;
	}

	/// <summary>
	/// The widgets' bounds and the clip region, in this object's space; false when there are no widgets or no panel.
	/// </summary>
	private bool Measure(out Bounds content, out Bounds view)
	{
		content = view = new Bounds();
		UIPanel clip = panel;
		if (clip == null || GetComponentsInChildren<UIWidget>().Length == 0)
		{
			return false;
		}
		content = NGUIMath.CalculateRelativeWidgetBounds(transform);
		Vector3[] corners = clip.worldCorners;
		view = new Bounds(transform.InverseTransformPoint(corners[0]), Vector3.zero);
		view.Encapsulate(transform.InverseTransformPoint(corners[2]));
		return true;
	}

	/// <summary>
	/// Moves the content by the offset (in this object's space) while the clip region stays where it is.
	/// </summary>
	internal void MoveContent(Vector3 offset)
	{
		transform.localPosition += transform.localRotation * Vector3.Scale(offset, transform.localScale);
		UIPanel clip = panel;
		if (clip != null)
		{
			clip.clipOffset -= new Vector2(offset.x, offset.y);
		}
	}
}
