/*
 * Keeps this object pinned to the viewport point nearest an off-screen target and shows an
 * indicator for the side or corner the target has left by. Each update projects the target into
 * viewport space of the camera from CameraControllerProxy.GetCamera, records which of nine regions
 * it falls in, clamps it into the 0–1 range and converts that point back to world space through
 * the 2D UI camera. When sign is set, the child named after the previous region is hidden and the
 * one named after the new region is shown.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

public class AnchoredLimits : UpdateableActor {

	public Transform target;		// object to check limits from
	public GameObject sign;			// object with children left, top, right and bottom
	public Limit CurrentLimit;
	public enum Limit{
		Center,
		Left,
		Top,
		Right,
		Bottom,
		LeftTop,
		LeftBottom,
		RightTop,
		RightBottom
	}
		
	protected override void Init() {
		base.Init();
	}

	public Vector3 SelectPosition(Vector3 offset){
		Vector3 screenPosition = CameraControllerProxy.Instance.GetCamera().WorldToViewportPoint(target.position + offset);
		// Example: viewport (1.3, -0.2) takes the x>1 branch and then y<0, giving RightBottom, and
		// is clamped below to (1, 0, 0).
		if(screenPosition.x < 0){
			if (screenPosition.y < 0){		// LeftBottom
				CurrentLimit = Limit.LeftBottom;
			}
			else if(screenPosition.y>1){		// LeftTop
				CurrentLimit = Limit.LeftTop;
			}else{		// Left
				CurrentLimit = Limit.Left;
			}
		}
		else if(screenPosition.x>1){
			if (screenPosition.y < 0){		// RightBottom
				CurrentLimit = Limit.RightBottom;
			}
			else if(screenPosition.y>1){		// RightTop
				CurrentLimit = Limit.RightTop;
			}else{		// Right
				CurrentLimit = Limit.Right;
			}
		}else{
			if (screenPosition.y < 0){		// Bottom
				CurrentLimit = Limit.Bottom;
			}
			else if(screenPosition.y>1){		// Top
				CurrentLimit = Limit.Top;
			}	
			else{
				CurrentLimit = Limit.Center;
			}
		}
		screenPosition.x = Mathf.Clamp01(screenPosition.x);
		screenPosition.y = Mathf.Clamp01(screenPosition.y);
		// Depth from the first camera is dropped so it isn't read as distance from the UI camera
		// in ViewportToWorldPoint.
		screenPosition.z = 0;

		return screenPosition;
	}
	private void Center(Vector3 screenPosition) {
		transform.position = CameraControllerProxy.Instance.GetNGUI2DCamera().ViewportToWorldPoint(screenPosition);
	}


	/// <summary>
	/// Center has no child, so it is skipped; every other value looks up a child named exactly like
	/// the enum value, such as "LeftTop".
	/// </summary>
	private void SetLimitState(GameObject sign, Limit limit, bool state){
		if(limit != Limit.Center)
			sign.GetGameObjectByName(limit.ToString()).SetActive(state);
	}

	protected override void Updating(){
		base.Updating ();
		if (target != null) {
				// Captured before SelectPosition overwrites CurrentLimit; turning off the old
				// child and then turning on the new one leaves the same child active when the
				// region hasn't changed.
				Limit precLimit = CurrentLimit;
			Center (SelectPosition(Vector3.zero));
				if (sign != null) {
				SetLimitState (sign, precLimit, false);
				SetLimitState (sign, CurrentLimit, true);
				}
		}
	}
}
