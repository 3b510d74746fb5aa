// Stands in for NGUI's AnimatedAlpha: an alpha that an animation or the code sets, given each frame to the
// widget or panel on the same object.
using UnityEngine;

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	private UIRect rect;

	void Awake()
	{
		rect = GetComponent<UIWidget>();
		if (rect == null)
		{
			rect = GetComponent<UIPanel>();
		}
	}

	void LateUpdate()
	{
		if (rect != null)
		{
			rect.alpha = alpha;
		}
	}
}
