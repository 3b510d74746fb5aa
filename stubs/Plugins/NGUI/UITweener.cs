// Stands in for NGUI's UITweener: the base of the tweens, which run over frames and turn themselves off at the end.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	/// <summary>
	/// Seconds from one end to the other.
	/// </summary>
	public float duration = 1f;

	/// <summary>
	/// Seconds to wait before it starts moving.
	/// </summary>
	public float delay;

	/// <summary>
	/// Runs on real time, so it keeps moving while the game is paused.
	/// </summary>
	public bool ignoreTimeScale = true;

	private float mFactor;
	private float mDirection = 1f;
	private bool mStarted;
	private float mStartTime;

	/// <summary>
	/// Plays towards the end, from where it is.
	/// </summary>
	public void PlayForward()
	{
		Play(true);
	}

	/// <summary>
	/// Plays back towards the start, from where it is.
	/// </summary>
	public void PlayReverse()
	{
		Play(false);
	}

	private void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	/// <summary>
	/// Turns round: back to the start once it has left it, else on to the end.
	/// </summary>
	public void Toggle()
	{
		mDirection = mFactor > 0f ? -1f : 1f;
		enabled = true;
	}

	/// <summary>
	/// Goes back to the end it plays from and waits for its delay again.
	/// </summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
		{
			return;
		}
		mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? delta / duration : 1f) * mDirection);
		OnUpdate(mFactor);
		if (mFactor == (mDirection > 0f ? 1f : 0f))
		{
			enabled = false;
		}
	}

	/// <summary>
	/// Puts the tweened value at that point between its two ends (0 = from, 1 = to).
	/// </summary>
	protected virtual void OnUpdate(float factor)
	{
	}

	/// <summary>
	/// The object's tween of that kind (added if it has none), started forward from the beginning.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	/// <summary>
	/// Ends a tween of no duration at once, at its end.
	/// </summary>
	protected void FinishIfInstant()
	{
		if (duration <= 0f)
		{
			mFactor = 1f;
			OnUpdate(1f);
			enabled = false;
		}
	}
}
