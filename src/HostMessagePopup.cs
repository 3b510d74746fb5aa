/*
 * Message popup whose panel starts 350 units below its place. On show it slides up to the local
 * origin over 0.3 seconds, and on close it slides back down. Showing and Closing stay true while
 * that slide runs. SetData fills text replacement values, and after showing, a child Animator
 * plays "Talk01" if one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class HostMessagePopup : GamePopup
{
	private const float TWEEN_DURATION = 0.3f;
	private const float HIDE_DISTANCE = 350.0f;
	private TweenPosition tween;

	public GameObject panel;
	private string messageId;

	public HostMessagePopup()
	{
		this.BlockScreenTask = "InvisibleScreenBlocker";
		this.BlockScreen = true;
	}

	protected override void Init()
	{
		base.Init();
		
		// Offsets the panel downward, so the tween that BeforeShow starts toward Vector3.zero
		// slides it up into view.
		this.panel.transform.localPosition += HIDE_DISTANCE * Vector3.down;
		this.RefreshLocalization();
	}

	protected override void SetHudState(bool hides)
	{
		// Only hides the HUD; closing does not show it again.
		if (hides && WorldSwitcher.CurrentHud != null)
		{
			WorldSwitcher.CurrentHud.Hide();
		}
	}

	public void SetData(Dictionary<string, object> replaceObject)
	{
		foreach (var item in replaceObject.Keys)
		{
			// Each key and its value become one replacement value for the popup's localized text.
			this.SetReplaceValue(item, replaceObject[item]);
		}
	}

	protected override void BeforeShow()
	{
		base.BeforeShow();
		this.tween = TweenPosition.Begin(this.panel, TWEEN_DURATION, Vector3.zero);
	} 

	protected override void AfterShow()
	{
		base.AfterShow();
		Animator anim = GetComponentInChildren<Animator>();

		if(anim != null)
		{
			anim.Play("Talk01");
		}

	}

	protected override void BeforeClose()
	{
		base.BeforeClose();
		// Returns the panel to the same offset Init applied, so a later show starts from hidden.
		this.tween = TweenPosition.Begin(this.panel, TWEEN_DURATION, HIDE_DISTANCE * Vector3.down);
	}

	protected override bool Showing()
	{
		// The tween is created in BeforeShow and BeforeClose; it stays enabled for the 0.3 second
		// slide.
		return this.tween.enabled;
	}

	protected override bool Closing()
	{
		return this.tween.enabled;
	}


}
