using UnityEngine;

/// <summary>
/// A camera that orbits this object on a sphere, looking at it. The ratios are the angle around
/// the vertical axis (StartX to EndX degrees), the angle above the ground (StartY to EndY
/// degrees) and the zoom: at 0 the camera is EndZ away, at 1 StartZ.
/// </summary>
public class SphereCameraController : Camera3DController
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
}
