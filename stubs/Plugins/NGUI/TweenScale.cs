// Stands in for NGUI's TweenScale: scales its object over time.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.LerpUnclamped(from, to, factor);
	}
}
