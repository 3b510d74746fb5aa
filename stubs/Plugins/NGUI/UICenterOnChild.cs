// Stands in for NGUI's UICenterOnChild: moves its scroll view's content so that a child sits at the centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	/// <summary>
	/// Moves the content so the target sits at the centre of the clip region; the move is done at once.
	/// </summary>
	public void CenterOn(Transform target)
	{
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		UIPanel panel = scrollView != null ? scrollView.panel : null;
		if (panel == null || target == null)
		{
			return;
		}
		Vector3[] corners = panel.worldCorners;
		Transform space = scrollView.transform;
		Vector3 offset = space.InverseTransformPoint((corners[0] + corners[2]) * 0.5f) - space.InverseTransformPoint(target.position);
		offset.z = 0f;
		scrollView.MoveContent(offset);
	}
}
