/*
 * Non-blocking popup that grades a quick-time event as Perfect, Great, Nice or Poor, shows the
 * matching text and localized value, and then closes and removes itself after Duration seconds.
 */
using System.Collections;

using Calnorex.Commons.Injection;
using Calnorex.Game.Combat.QTE;
using UnityEngine;

public class CombatQTEMessagePopup : GamePopup
{
	public Animator Animator;
	public GameObject PerfectText;
	public GameObject NiceText;
	public GameObject GreatText;
	public GameObject PoorText;
	public float Duration = 0.65f;
	public QTEInfo info;

	public CombatQTEMessagePopup()
		: base()
	{
		CloseButtonEnabled = false;
		BlockScreen = false;
		CloseOnBackgroundClick = false;
		this.showLoadingEnable = false;
		HidesHUDEnabled = false;
	}

	protected override void Init()
	{
		base.Init();

		// All four texts are hidden first, so only the one switched on by the grading stays
		// visible.
		PerfectText.SetActive(false);
		NiceText.SetActive(false);
		GreatText.SetActive(false);
		PoorText.SetActive(false);

		// GetAccuracyQuality both returns the grade and activates its text object.
		SetReplaceValue("accuracyQuality", GetAccuracyQuality());
		RefreshLocalization();
		Animator.Play("ShowMessage");
	}

	private string GetAccuracyQuality()
	{
		// The thresholds are strict: 0.95 gives Perfect, 0.94 Great, 0.75 Nice and 0.5 Poor; a
		// timed-out event is Poor whatever its accuracy.
		if (!info.TimedOut)
		{
			Debug.Log(info.Accuracy);
			if (info.Accuracy > 0.94)
			{
				PerfectText.SetActive(true);
				return "Perfect";
			}
			else if (info.Accuracy > 0.75)
			{
				GreatText.SetActive(true);
				return "Great";
			}
			else if (info.Accuracy > 0.5)
			{
				NiceText.SetActive(true);
				return "Nice";
			}
		}

		PoorText.SetActive(true);
		return "Poor";
	}
	protected override void AfterShow()
	{
		base.AfterShow();

		StartCoroutine(WaitToClose());
	}

	IEnumerator WaitToClose()
	{
		yield return new WaitForSeconds(Duration);

		Close();
	}

	protected override void AfterClose()
	{
		base.AfterClose();

		Remove();
	}
}
