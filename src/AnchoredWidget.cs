/*
 * After each update, places the widget at the screen projection of Anchor plus LocalPosition,
 * converted to world space through the 2D UI camera, and scales it by the camera controller's
 * linear zoom, from ScaleMax at zoom 0 to ScaleMin at zoom 1.
 */
using UnityEngine;

public class AnchoredWidget : UpdateableActor {
		
	public Transform Anchor;
	public float ScaleMin = 1.0f;
	public float ScaleMax = 1.0f;
	public Vector3 LocalPosition = Vector3.zero;

	public override bool RequiresContext
	{
		get { return false; }
	}

	protected override void PostUpdating() {
		base.PostUpdating ();
		if (Anchor != null) {
			Center(GetScreenPosition());
			Zoom();
		}
	}
	
	protected virtual void Zoom() {
		// Example: ScaleMax 2, ScaleMin 1 and zoom 0.25 give Lerp(2, 1, 0.25) = 1.75; Mathf.Lerp
		// clamps zoom to 0–1.
		float scale = Mathf.Lerp(ScaleMax, ScaleMin, GetCurrentZoom());
		transform.localScale = scale * Vector3.one;
	}

	protected virtual float GetCurrentZoom() {
		ICameraController controller = CameraControllerProxy.Instance.GetController();
		if (controller == null) {
			return 0;
		}
		return controller.GetCurrentLinearZoom();
	}

	private void Center(Vector3 screenPosition) {
		Camera camera = CameraControllerProxy.Instance.GetNGUI2DCamera();
		if (camera != null) {
			// Uses ScreenToWorldPoint, so the position is in pixels rather than viewport units.
			transform.position = camera.ScreenToWorldPoint(screenPosition);
		}
	}

	public Vector3 GetScreenPosition() {
		return GetScreenPosition(Vector3.zero);
	}

	public Vector3 GetScreenPosition(Vector3 offset) {
		ICameraController controller = CameraControllerProxy.Instance.GetController();
		// Without a controller the widget is placed at the screen origin.
		if (controller == null) {
			return Vector3.zero;
		}
		Vector3 screenPosition = controller.GetScreenPosition(Anchor.position + LocalPosition + offset);
		screenPosition.z = 0;
		return screenPosition;
	}
	
	public void Close()	{
		Destroy(gameObject);
	}
}
