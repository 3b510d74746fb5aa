// Stands in for NGUI's UIRect: the base of widgets and panels, placed by its four anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// One side's anchor: the side sits at <c>relative</c> (0 = left or bottom, 1 = right or top) of
	/// the target's rectangle, moved by <c>absolute</c> units.
	/// </summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	/// <summary>
	/// The nearest rectangle (widget or panel) above this one.
	/// </summary>
	public UIRect parent
	{
		get { return transform.parent != null ? transform.parent.GetComponentInParent<UIRect>() : null; }
	}

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	public abstract float alpha { get; set; }

	/// <summary>
	/// The corners in world space: bottom left, top left, top right, bottom right.
	/// </summary>
	public abstract Vector3[] worldCorners { get; }

	#region Anchors

	/// <summary>
	/// Anchor targets are read when the anchors are updated, so there is nothing to gather here.
	/// </summary>
	public void ResetAnchors()
	{
	}

	public void ResetAndUpdateAnchors()
	{
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>
	/// Moves the anchored sides to their targets.
	/// </summary>
	public void UpdateAnchors()
	{
		if (isAnchored)
		{
			Vector3[] corners = LocalRect();
			float left = Side(leftAnchor, true, corners[0].x);
			float right = Side(rightAnchor, true, corners[2].x);
			float bottom = Side(bottomAnchor, false, corners[0].y);
			float top = Side(topAnchor, false, corners[2].y);
			OnAnchor(left, bottom, right, top);
		}
	}

	/// <summary>
	/// This rectangle's corners in its parent's space (bottom left first, top right third).
	/// </summary>
	protected Vector3[] LocalRect()
	{
		Vector3[] corners = worldCorners;
		Transform space = transform.parent;
		for (int i = 0; i < corners.Length && space != null; i++)
		{
			corners[i] = space.InverseTransformPoint(corners[i]);
		}
		return corners;
	}

	/// <summary>
	/// Where an anchored side goes, in this rectangle's parent space; the current place when the anchor has no target.
	/// </summary>
	private float Side(AnchorPoint anchor, bool horizontal, float current)
	{
		if (anchor.target == null)
		{
			return current;
		}
		UIRect rect = anchor.target.GetComponent<UIRect>();
		Vector3 low = anchor.target.position;
		Vector3 high = low;
		if (rect != null)
		{
			Vector3[] corners = rect.worldCorners;
			low = corners[0];
			high = corners[2];
		}
		if (transform.parent != null)
		{
			low = transform.parent.InverseTransformPoint(low);
			high = transform.parent.InverseTransformPoint(high);
		}
		float from = horizontal ? low.x : low.y;
		float to = horizontal ? high.x : high.y;
		return from + (to - from) * anchor.relative + anchor.absolute;
	}

	/// <summary>
	/// Takes the four sides, in the parent's space.
	/// </summary>
	protected abstract void OnAnchor(float left, float bottom, float right, float top);

	#endregion
}
