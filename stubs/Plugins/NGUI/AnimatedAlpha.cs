// Stands in for NGUI's AnimatedAlpha: hands the alpha that an animation or the code sets on to the widget
// or panel of its object.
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
