using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A camera that looks down on the ground (the plane y = 0) from a fixed angle and pans by moving
/// the point of the ground it looks at, the focus point. The zoom is the field of view, from
/// MinZoom to MaxZoom; the linear zoom is the same as a ratio, 0 at MinZoom and 1 at MaxZoom.
/// Cameras registered as layers follow this one's position, rotation and zoom.
/// </summary>
public class CameraController : MonoBehaviour, ICameraController
{
	[SerializeField]
	private Camera mainCamera;
	[SerializeField]
	private float minZoom = 20f;
	[SerializeField]
	private float maxZoom = 60f;

	private Dictionary<string, Camera> layers = new Dictionary<string, Camera>();

	#region ICameraController implementation
	/// <summary>
	/// While kinematic only the code moves the camera.
	/// </summary>
	public bool IsKinematic { get; set; }

	public float MinZoom {
		get { return minZoom; }
		set { minZoom = value; }
	}

	public float MaxZoom {
		get { return maxZoom; }
		set { maxZoom = value; }
	}

	public Camera GetCamera ()
	{
		return mainCamera != null ? mainCamera : GetComponent<Camera> ();
	}

	public Vector3 GetScreenPosition (Vector3 worldPos)
	{
		return GetCamera ().WorldToScreenPoint (worldPos);
	}

	public float GetCurrentLinearZoom ()
	{
		return (GetCurrentZoom () - minZoom) / (maxZoom - minZoom);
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

	/// <summary>
	/// The point of the ground in the middle of the view.
	/// </summary>
	public Vector3 GetCurrentFocusPoint ()
	{
		Vector3 focus;
		ComputeFocusPoint (GetCamera ().transform.position, out focus);
		return focus;
	}

	/// <summary>
	/// The focus point that puts the target in the middle of the view: where the line of sight
	/// through the target meets the ground. False when the camera looks parallel to the ground.
	/// </summary>
	public bool ComputeFocusPoint (Vector3 target, out Vector3 focus)
	{
		Vector3 forward = GetCamera ().transform.forward;
		if (Mathf.Approximately (forward.y, 0f)) {
			focus = target;
			return false;
		}
		focus = target + forward * (-target.y / forward.y);
		return true;
	}

	/// <summary>
	/// Pans the camera so that it looks at the focus point given.
	/// </summary>
	public void MoveTo (Vector3 focusPoint)
	{
		Transform cameraTransform = GetCamera ().transform;
		cameraTransform.position += focusPoint - GetCurrentFocusPoint ();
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
