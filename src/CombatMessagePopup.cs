/*
 * Shows a combat message chosen by MessageId for a fixed time, then plays a backwards animation,
 * closes and removes itself; a background click while it is showing jumps straight to that closing
 * transition.
 */
using System.Collections;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;

using UnityEngine;

public class CombatMessagePopup : GamePopup
{
	public Animator animator;
	public float ShowingSecs = 1.5f;
	public float TransitionSecs = 0.5f;
	[HideInInspector] public string MessageId;

	private bool transitioningOut;

	public CombatMessagePopup()
		: base()
	{
		CloseButtonEnabled = false;
		BlockScreen = true;
		CloseOnBackgroundClick = false;
		BlockScreenTask = "InvisibleScreenBlocker";
		blockerDepth = 1000;
		this.showLoadingEnable = false;
	}

	protected override void Init()
	{
		base.Init();

		HidesHUDEnabled = true;
		SetReplaceValue("messageId", MessageId);
		RefreshLocalization();
	}

	protected override void AfterShow()
	{
		base.AfterShow();

		StartCoroutine(WaitToClose());
	}

	IEnumerator WaitToClose()
	{
		// With the default values the message stays for 2 seconds before closing starts.
		yield return new WaitForSeconds(TransitionSecs + ShowingSecs);

		CloseByTransition();
	}

	protected override void HandleOnBackgroundClick()
	{
		if (IsShowing)
		{
			CloseByTransition();
		}
	}

	private void CloseByTransition()
	{
		// The flag keeps the timer and a background click from both starting the transition, so
		// Close is reached once.
		if (!transitioningOut)
		{
			animator.Play("CombatMessageBackwards");
			StartCoroutine(WaitTransitionToClose());
			transitioningOut = true;
		}
	}

	private IEnumerator WaitTransitionToClose()
	{
		yield return new WaitForSeconds(TransitionSecs);

		Close();
	}

	protected override void AfterClose()
	{
		base.AfterClose();

		Remove();
	}
}
