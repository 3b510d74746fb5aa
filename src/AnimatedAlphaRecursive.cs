using UnityEngine;

/// <summary>
/// Gives every widget under it the alpha it holds, which an animation or the code changes; with
/// includeInactive the inactive widgets too.
/// </summary>
public class AnimatedAlphaRecursive : MonoBehaviour
{
	public float alpha = 1f;
	public bool includeInactive;

	private float applied = -1f;

	void LateUpdate()
	{
		if (alpha != applied)
		{
			foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(includeInactive))
			{
				widget.alpha = alpha;
			}
			applied = alpha;
		}
	}
}
