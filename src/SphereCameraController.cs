using UnityEngine;

/// <summary>
/// A camera that orbits this object on a sphere, looking at it. The ratios are the angle around
/// the vertical axis (StartX to EndX degrees), the angle above the ground (StartY to EndY
/// degrees) and the zoom: at 0 the camera is EndZ away, at 1 StartZ.
/// </summary>
public class SphereCameraController : CameraController
{
	protected override void MovingTo (ref Vector3 ratios)
	{
		float around = (StartX + DistanceX * ratios.x) * Mathf.Deg2Rad;
		float above = (StartY + DistanceY * ratios.y) * Mathf.Deg2Rad;
		float distance = EndZ - DistanceZ * ratios.z;
		Vector3 direction = new Vector3 (Mathf.Cos (above) * Mathf.Sin (around), Mathf.Sin (above), Mathf.Cos (above) * Mathf.Cos (around));
		this.MainCamera.transform.position = this.transform.position + direction * distance;
		this.MainCamera.transform.LookAt (this.transform.position);
	}

	/// <summary>
	/// The orbit turns to the side of the target, so the camera looks at it on its way to the
	/// middle; the height and the distance stay.
	/// </summary>
	public override bool ComputeFocusPoint (Vector3 target, out Vector3 focus)
	{
		Vector3 toTarget = target - this.transform.position;
		focus = CurrentFocusPoint;
		focus.x = (Mathf.Repeat (Mathf.Atan2 (toTarget.x, toTarget.z) * Mathf.Rad2Deg, 360f) - StartX) / DistanceX;
		return true;
	}
}
