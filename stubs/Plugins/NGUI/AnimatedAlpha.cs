// Stands in for NGUI's AnimatedAlpha: gives its widget or panel the alpha it holds, which an animation or the code changes.
using UnityEngine;

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	void LateUpdate()
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = alpha;
		}
	}
}
