/*
 * Touch camera input state machine. It waits for a finger, then treats movement of the fingers'
 * average position as a drag. Zoom is the ratio of the starting to the current largest finger
 * radius. When the finger count changes mid-gesture, the reference values are reset so the jump
 * doesn't register as a drag or zoom.
 */
using UnityEngine;

public class MobileCameraInput : CameraInput
{
	protected float startZoomDistance;
	protected float lastZoomDistance;

	#region CameraInput implementation
	
	protected override void StateWaitingInput()
	{
		lastActiveFingersCount = inputFacade.ActiveFingersCount;

		if (lastActiveFingersCount > 0)
		{
			OnDragging = true;
			startDragPosition = inputFacade.AverageActiveFingersPosition();
			lastDragPosition = startDragPosition;
			startZoomDistance = inputFacade.MaxActiveFingersRadius(startDragPosition);
			lastZoomDistance = startZoomDistance;
			state = CameraInputState.Dragging;
		}
	}

	protected override void StateZoomingAndDragging()
	{
		int currentActiveFingersCount = inputFacade.ActiveFingersCount;
		OnZooming = currentActiveFingersCount >= 2;

		if (lastActiveFingersCount == currentActiveFingersCount)
		{
			Vector2 averageActiveFingersPosition = inputFacade.AverageActiveFingersPosition();
			lastZoomDistance = inputFacade.MaxActiveFingersRadius(averageActiveFingersPosition);
			deltaDragPosition = averageActiveFingersPosition - lastDragPosition;
			lastDragPosition = averageActiveFingersPosition;

			if (lastZoomDistance > 0)
			{
				// Example: a start radius of 100 and a current radius of 50 give 2; with a single
				// finger the value stays 1. The radius check above avoids division by zero and
				// leaves the previous value in place.
				zoomValue = lastActiveFingersCount >= 2 ? startZoomDistance / lastZoomDistance : 1;
			}
		}
		else
		{
			//Restart values.
			deltaDragPosition = Vector3.zero;
			lastActiveFingersCount = currentActiveFingersCount;

			// If every finger was lifted, only the count is updated here; OnDragging turns false
			// below and the state ends.
			if (currentActiveFingersCount > 0)
			{
				lastDragPosition = inputFacade.AverageActiveFingersPosition();
				startDragPosition = lastDragPosition;
				startZoomDistance = inputFacade.MaxActiveFingersRadius(lastDragPosition);
				lastZoomDistance = startZoomDistance;
				zoomValue = 1;
				OnZooming = false;
			}
		}

		OnDragging = currentActiveFingersCount >= 1;

		// Returns to waiting only once neither a drag nor a zoom is active, which here means no
		// fingers are down.
		if (!OnDragging && !OnZooming)
		{
			state = CameraInputState.WaitingInput; //Fingers dragging ended, back to state WaitingInput.
		}
	}

	#endregion
}
