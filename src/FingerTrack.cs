/*
 * Per-finger touch history: TouchInfo copies a Unity Touch or takes the same fields directly, and
 * FingerTrack keeps the latest touches of one finger, with a static pool so tracks are reused
 * instead of allocated.
 */
using System.Collections.Generic;
using UnityEngine;

public struct TouchInfo
{
	public Vector2 position;
	public Vector2 deltaPosition;
	public TouchPhase phase;
	public float deltaTime;
	public int tapCount;
	public int fingerId;

	public TouchInfo(int fingerId, Vector2 position, Vector2 deltaPos, TouchPhase phase, float deltaTime, int tapCount)
	{
		this.fingerId = fingerId;
		this.position = position;
		deltaPosition = deltaPos;
		this.phase = phase;
		this.deltaTime = deltaTime;
		this.tapCount = tapCount;
	}

	public TouchInfo(Touch touch)
		: this(touch.fingerId, touch.position, touch.deltaPosition, touch.phase, touch.deltaTime, touch.tapCount)
	{
	}
}

public class FingerTrack
{
	public const int DEFAULT_MAX_TOUCHES = 10;
	List<TouchInfo> touches;

	FingerTrack()
	{
		touches = new List<TouchInfo>(DEFAULT_MAX_TOUCHES + 1);
	}

	public int TouchesCount
	{
		get
		{
			return touches.Count;
		}
	}

	public void Add(TouchInfo touch)
	{
		touches.Add(touch);
		// Keeps at most DEFAULT_MAX_TOUCHES entries by dropping the oldest; capacity is one more
		// so the Add before removal never grows the list.
		if (touches.Count > DEFAULT_MAX_TOUCHES)
		{
			touches.RemoveAt(0);
		}
	}

	/// <summary>
	/// Requires at least one touch; on an empty track the index is -1 and the List throws.
	/// </summary>
	public TouchInfo GetLastTouch()
	{
		return touches[touches.Count - 1];
	}
	
	private static List<FingerTrack> pool = new List<FingerTrack>(5);
	public static FingerTrack GetNext()
	{
		FingerTrack result;
		if (pool.Count > 0)
		{
			result = pool[0];
			pool.RemoveAt(0);
		}
		else
		{
			result = new FingerTrack();
		}
		return result;
	}
	public static void Release(FingerTrack track)
	{
		track.touches.Clear();
		pool.Add(track);
	}
}
