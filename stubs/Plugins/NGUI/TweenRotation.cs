// Stands in for NGUI's TweenRotation: turns its object over time, between two sets of Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor));
	}
}
