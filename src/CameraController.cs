using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A 3D camera whose focus point is its position ratios: it looks down on the ground (the plane
/// y = 0) from a fixed angle at the point StartX to EndX, StartY to EndY that the ratios x and y
/// give, from the distance EndZ (ratio z 0) to StartZ (ratio z 1). The zoom is the field of view,
/// from MinZoom to MaxZoom. Cameras registered as layers follow this one's position, rotation and
/// zoom.
/// </summary>
public class CameraController : Camera3DController, ICameraController
{
	[SerializeField]
	private float minZoom = 20f;
	[SerializeField]
	private float maxZoom = 60f;

	private Dictionary<string, Camera> layers = new Dictionary<string, Camera>();

	#region ICameraController implementation
	public new float MinZoom {
		get { return minZoom; }
		set { minZoom = value; }
	}

	public new float MaxZoom {
		get { return maxZoom; }
		set { maxZoom = value; }
	}
	#endregion

	public float GetCurrentZoom ()
	{
		return GetCamera ().fieldOfView;
	}

	public void ZoomTo (float fieldOfView)
	{
		GetCamera ().fieldOfView = Mathf.Clamp (fieldOfView, minZoom, maxZoom);
		FollowLayers ();
	}

	public void LinearZoomTo (float ratio)
	{
		ZoomTo (Mathf.Lerp (minZoom, maxZoom, ratio));
	}

	public Vector3 GetCurrentFocusPoint ()
	{
		return CurrentFocusPoint;
	}

	/// <summary>
	/// The focus point that puts the target in the middle of the view: the ratios of the point
	/// where the line of sight through the target meets the ground, at the current distance.
	/// False when the camera looks parallel to the ground.
	/// </summary>
	public virtual bool ComputeFocusPoint (Vector3 target, out Vector3 focus)
	{
		Vector3 forward = GetCamera ().transform.forward;
		focus = CurrentFocusPoint;
		if (Mathf.Approximately (forward.y, 0f))
			return false;
		Vector3 ground = target + forward * (-target.y / forward.y);
		focus = new Vector3 ((ground.x - StartX) / DistanceX, (ground.z - StartY) / DistanceY, focus.z);
		return true;
	}

	protected override void MovingTo (ref Vector3 ratios)
	{
		Transform cameraTransform = GetCamera ().transform;
		Vector3 ground = new Vector3 (StartX + DistanceX * ratios.x, 0f, StartY + DistanceY * ratios.y);
		cameraTransform.position = ground - cameraTransform.forward * (EndZ - DistanceZ * ratios.z);
		FollowLayers ();
	}

	public void RegisterCameraLayer (Camera layer, string name)
	{
		layers [name] = layer;
		FollowLayers ();
	}

	public void UnregisterCameraLayer (string name)
	{
		layers.Remove (name);
	}

	private void FollowLayers ()
	{
		Camera main = GetCamera ();
		foreach (Camera layer in layers.Values) {
			if (layer == null || layer == main)
				continue;
			layer.transform.position = main.transform.position;
			layer.transform.rotation = main.transform.rotation;
			layer.fieldOfView = main.fieldOfView;
		}
	}
}
