// Stands in for NGUI's UIButtonColor: colours its target widget by the button's state.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	/// <summary>
	/// The object whose widget takes the colour; the button's own object when none is set.
	/// </summary>
	public GameObject tweenTarget;

	public Color disabledColor = Color.grey;

	[SerializeField]
	private Color mDefaultColor = Color.white;

	private bool mInitDone;

	protected State mState = State.Normal;

	/// <summary>
	/// The button's current state.
	/// </summary>
	public State state
	{
		get { return mState; }
	}

	/// <summary>
	/// The colour of the normal state; at first the target widget's own colour.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			Init();
			return mDefaultColor;
		}
		set
		{
			Init();
			mDefaultColor = value;
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void Awake()
	{
		Init();
	}

	private void Init()
	{
		if (mInitDone)
		{
			return;
		}
		mInitDone = true;
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null)
		{
			mDefaultColor = widget.color;
		}
	}

	public void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		UpdateColor(instant);
	}

	/// <summary>
	/// Gives the target widget the colour of the current state; nothing is animated, so it changes at once.
	/// </summary>
	public void UpdateColor(bool instant)
	{
		Init();
		UIWidget widget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
		if (widget != null)
		{
			widget.color = mState == State.Disabled ? disabledColor : mDefaultColor;
		}
	}
}
