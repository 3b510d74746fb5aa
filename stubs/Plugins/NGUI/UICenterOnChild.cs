// Stands in for NGUI's UICenterOnChild: moves its scroll view's content so that a child sits at the centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	/// <summary>
	/// Centres the active child nearest to the centre of the clip region.
	/// </summary>
	public void Recenter()
	{
		Vector3 center;
		if (!ClipCenter(out center))
		{
			return;
		}
		Transform closest = null;
		float distance = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			float d = Vector3.Distance(child.position, center);
			if (child.gameObject.activeSelf && d < distance)
			{
				distance = d;
				closest = child;
			}
		}
		CenterOn(closest);
	}

	/// <summary>
	/// Moves the content so the target sits at the centre of the clip region; the move is done at once.
	/// </summary>
	public void CenterOn(Transform target)
	{
		Vector3 center;
		if (target == null || !ClipCenter(out center))
		{
			return;
		}
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		Transform space = scrollView.transform;
		Vector3 offset = space.InverseTransformPoint(center) - space.InverseTransformPoint(target.position);
		offset.z = 0f;
		scrollView.MoveContent(offset);
	}

	/// <summary>
	/// The centre of the scroll view's clip region, in world space; false when there is no scroll view with a panel above.
	/// </summary>
	private bool ClipCenter(out Vector3 center)
	{
		center = Vector3.zero;
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		UIPanel panel = scrollView != null ? scrollView.panel : null;
		if (panel == null)
		{
			return false;
		}
		Vector3[] corners = panel.worldCorners;
		center = (corners[0] + corners[2]) * 0.5f;
		return true;
	}
}
