// Stands in for NGUI's UIToggle: a checkbox, or one option of a group, that a click switches.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	private static readonly List<UIToggle> list = new List<UIToggle>();

	/// <summary>
	/// The toggle whose onChange delegates are running.
	/// </summary>
	public static UIToggle current;

	/// <summary>
	/// Toggles of the same non-zero group are options: one on turns the others off.
	/// </summary>
	public int group;

	public bool startsActive;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mIsActive = true;
	private bool mStarted;

	/// <summary>
	/// Whether it is on. An option of a group is turned off only by turning another one on.
	/// </summary>
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value)
			{
				Set(value);
			}
		}
	}

	private void OnEnable()
	{
		list.Add(this);
	}

	private void OnDisable()
	{
		list.Remove(this);
	}

	private void Start()
	{
		if (!mStarted)
		{
			mIsActive = !startsActive;
			mStarted = true;
			Set(startsActive);
		}
	}

	private void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	/// <summary>
	/// Switches it and runs onChange when that changed it.
	/// </summary>
	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state)
		{
			return;
		}
		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != null && other != this && other.group == group)
				{
					other.Set(false);
				}
			}
		}
		mIsActive = state;
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
