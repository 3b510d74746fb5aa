// Stands in for NGUI's TweenColor: changes its widget's colour over time.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = from + (to - from) * factor;
		}
	}
}
