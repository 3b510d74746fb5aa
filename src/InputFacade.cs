/*
 * Collects touches each update into per-finger tracks indexed by finger id: tracks whose last
 * touch ended or was canceled are dropped first, then new touches are appended, a track being
 * started only by a Began phase. Two tables share the tracks: totalFingers holds every tracked
 * finger and returns tracks to the FingerTrack pool, while activeFingers holds only fingers that
 * did not start over the UI. Callers read counts, average positions and spread from these tables,
 * plus a wheel value that is 0 while the pointer is over the UI.
 */
using UnityEngine;

public class InputFacade : UpdateableActor
{
	const int MAX_FINGERS = 20;
	const int MOUSE_FINGER_ID_1 = 1;
	const int MOUSE_FINGER_ID_2 = 2;

	const int LEFT_MOUSE_BUTTON = 0;
	const int RIGHT_MOUSE_BUTTON = 1;

	FingerTrack[] activeFingers = new FingerTrack[MAX_FINGERS];
	FingerTrack[] totalFingers = new FingerTrack[MAX_FINGERS];

	int activeFingersCount;
	int totalFingersCount;
	Vector2 lastMousePosition;
	Vector2 currentMousePosition;
	Vector2 deltaMousePosition;

	Vector2 mouseZoomCenter;

	public InputFacade()
	{

	}

	public int ActiveFingersCount
	{
		get
		{
			return activeFingersCount;
		}
	}

	public int TotalFingersCount
	{
		get
		{
			return totalFingersCount;
		}
	}

	protected override void Updating()
	{
		base.Updating();
		GetInput();
	}

	private void GetInput()
	{
		// Active fingers are pruned without releasing, since the same track object also sits in
		// totalFingers, which releases it; releasing from both would put it in the pool twice.
		RemoveInactiveFingers(activeFingers, ref activeFingersCount, false);
		RemoveInactiveFingers(totalFingers, ref totalFingersCount, true);

		CaptureTouches();
	}

	private void CaptureMouse()
	{
		lastMousePosition = currentMousePosition;
		currentMousePosition = Input.mousePosition;
		deltaMousePosition = currentMousePosition - lastMousePosition;
		TouchPhase phase;
		if (GetMouseButtonPhase(LEFT_MOUSE_BUTTON, MOUSE_FINGER_ID_1, out phase))
		{
			TouchInfo touch = new TouchInfo(MOUSE_FINGER_ID_1, currentMousePosition, deltaMousePosition, phase, Time.deltaTime, 1);
			AddTouch(touch);
		}
	}

	private bool GetMouseButtonPhase(int button, int fingerId, out TouchPhase phase)
	{
		phase = TouchPhase.Canceled;
		//Mouse down
		if (Input.GetMouseButtonDown(button))
		{
			phase = TouchPhase.Began;
			return true;
		}
		// Mouse up
		if (Input.GetMouseButtonUp(button))
		{
			phase = TouchPhase.Ended;
			return true;
		}
		// Mouse drag
		if (Input.GetMouseButton(button))
		{
			phase = TouchPhase.Moved;
			return true;
		}
		// When no button is held or changed, a finger already tracked under this id still gets a
		// Canceled touch, so the next prune removes it.
		return totalFingers[fingerId] != null;
	}

	private void CaptureTouches()
	{
		if (Input.touchCount > 0)
		{
			for (int t = 0; t < Input.touchCount; t++)
			{
				Touch touch = Input.GetTouch(t);
				// Ids at or above MAX_FINGERS are skipped because they would index past the end of
				// both arrays.
				if (touch.fingerId < MAX_FINGERS)
				{
					AddTouch(new TouchInfo(touch));
				}
			}
		}
	}

	private void AddTouch(TouchInfo touch)
	{
		FingerTrack fingerTrack;

		bool touchRegistered = totalFingers[touch.fingerId] != null;

		// A touch for an untracked finger is kept only if it begins a touch; later phases of a
		// finger never seen beginning are ignored.
		if (touch.phase != TouchPhase.Began && !touchRegistered)
		{
			return;
		}

		if (!touchRegistered)
		{
			fingerTrack = FingerTrack.GetNext();
			AddFinger(touch, fingerTrack, TouchingUI());
		}
		else
		{
			fingerTrack = totalFingers[touch.fingerId];
		}

		fingerTrack.Add(touch);
	}

	private void AddFinger(TouchInfo touchInfo, FingerTrack fingerTrack, bool isTouchingUI)
	{
		// Fingers starting over the UI are tracked in totalFingers only, so they never count
		// toward active positions or the active count.
		if (!isTouchingUI)
		{
			activeFingers[touchInfo.fingerId] = fingerTrack;
			activeFingersCount++;
		}

		totalFingers[touchInfo.fingerId] = fingerTrack;
		totalFingersCount++;
	}

	private void RemoveInactiveFingers(FingerTrack[] fingers, ref int counter, bool release)
	{
		for (int i = 0; i < fingers.Length; i++)
		{
			FingerTrack track = fingers[i];
			if (track == null)
			{
				continue;
			}
			if (track.TouchesCount > 0)
			{
				TouchPhase phase = track.GetLastTouch().phase;
				if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
				{
					if (release)
					{
						FingerTrack.Release(track);
					}
					fingers[i] = null;
					counter--;
				}
			}
			else
			{
				if (release)
				{
					FingerTrack.Release(track);
				}
				fingers[i] = null;
				counter--;
			}
		}
	}

	public Vector2 AverageTotalFingersPosition()
	{
		return AverageFingersPosition(totalFingers);
	}

	public Vector2 AverageActiveFingersPosition()
	{
		return AverageFingersPosition(activeFingers);
	}

	private Vector2 AverageFingersPosition(FingerTrack[] fingers)
	{
		Vector2 center = Vector2.zero;
		float count = 0;
		foreach (FingerTrack track in fingers)
		{
			if (track != null)
			{
				TouchInfo touch = track.GetLastTouch();
				center += touch.position;
				count++;
			}
		}
		// With zero tracks the result stays (0,0); dividing only when count exceeds 1 skips a
		// divide by one for a single track.
		if (count > 1)
		{
			center /= count;
		}
		return center;
	}

	public float MaxActiveFingersRadius(Vector3 averageCenter)
	{
		float result = 0;
		foreach (var track in this.activeFingers)
		{
			if (track != null)
			{
				TouchInfo info = track.GetLastTouch();
				float dist = Vector3.Distance(info.position, averageCenter);
				result = Mathf.Max(result, dist);
			}
		}
		return result;
	}

	bool TouchingUI()
	{
		// The pointer counts as over the UI only if the hovered object's layer differs from
		// InteractionManager.INTERACTION_MASK.
		return UICamera.isOverUI
			&& UICamera.hoveredObject != null
			&& UICamera.hoveredObject.layer != InteractionManager.INTERACTION_MASK;
	}

	public float GetMouseWheel()
	{
		return TouchingUI() ? 0 : Input.GetAxis("Mouse ScrollWheel");
	}
}
