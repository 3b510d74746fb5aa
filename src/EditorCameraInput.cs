/*
 * Camera input driven by the input facade's active fingers and mouse wheel: any finger or wheel
 * movement while waiting switches to Dragging, which tracks drag deltas and turns the accumulated
 * wheel into a zoom value until both stop.
 */
using UnityEngine;

public class EditorCameraInput : CameraInput
{
	const float WHEEL_RELEASE_SPEED = 2.5f;

	public float wheelSpeed = 20;
	float wheel;

	protected override void StateWaitingInput()
	{
		lastActiveFingersCount = inputFacade.ActiveFingersCount;
		float currentWheel = inputFacade.GetMouseWheel();
		if (lastActiveFingersCount > 0 || currentWheel != 0)
		{
			wheel = currentWheel;
			OnDragging = true;
			startDragPosition = inputFacade.AverageActiveFingersPosition();
			lastDragPosition = startDragPosition;
			state = CameraInputState.Dragging;
		}
	}
	protected override void StateZoomingAndDragging()
	{
		int currentFingers = inputFacade.ActiveFingersCount;
		wheel += inputFacade.GetMouseWheel();
		// Deltas are taken only when the finger count is unchanged; otherwise the average position
		// jumps, so the delta is zeroed and the reference position reset.
		if (lastActiveFingersCount == currentFingers)
		{
			Vector2 currentDragPosition = inputFacade.AverageActiveFingersPosition();
			deltaDragPosition = currentDragPosition - lastDragPosition;
			lastDragPosition = currentDragPosition;
		}
		else
		{
			deltaDragPosition = Vector3.zero;
			lastActiveFingersCount = currentFingers;
			if (currentFingers > 0)
			{
				lastDragPosition = inputFacade.AverageActiveFingersPosition();
			}
		}
		zoomValue = Mathf.Clamp(zoomValue - wheel * wheelSpeed * Time.deltaTime, 0, float.MaxValue);

		OnDragging = currentFingers >= 1;
		OnZooming = wheel != 0;
		if (!OnZooming)
		{
			zoomValue = 1;
		}
		if (!OnDragging && !OnZooming)
		{
			state = CameraInputState.WaitingInput;
		}

		// Decays the wheel toward 0 by WHEEL_RELEASE_SPEED per second and caps its size at 1, e.g.
		// 0.3 with deltaTime 0.1 drops to 0.05.
		wheel = Mathf.Sign(wheel) * Mathf.Clamp01(Mathf.Abs(wheel) - WHEEL_RELEASE_SPEED * Time.deltaTime);
	}
}
