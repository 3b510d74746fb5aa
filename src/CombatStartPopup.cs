/*
 * Plays the fight intro: the CombatStart animation with horn and whoosh sounds, then a "Fight"
 * sound, then the reversed animation, after which the popup closes and removes itself. The waits
 * count only unpaused combat time, so pausing the fight holds the intro.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Injection;

public class CombatStartPopup : GamePopup
{
	public Animator animator;

	public float FadeInOutDuration = 1f;
	public float FightDuration = 1f;

	private SoundManager soundManager;
	private CombatManager combatManager;

	public CombatStartPopup()
		: base()
	{
		CloseButtonEnabled = false;
		CloseOnBackgroundClick = false;
		CloseOnEscapePressed = false;

		HidesHUDEnabled = false;

		showLoadingEnable = false;
	}

	protected override void Init()
	{
		base.Init();

		soundManager = Context.Instance.GetObject<SoundManager>("soundManager");

		RefreshLocalization();
	}

	/// <summary>
	/// Optional; without a combat manager the waits run on plain frame time.
	/// </summary>
	public void SetCombatManager(CombatManager combatManager)
	{
		this.combatManager = combatManager;
	}

	protected override void AfterShow()
	{
		base.AfterShow();

		StartCoroutine(AnimateFadeIn());
	}

	private IEnumerator AnimateFadeIn()
	{
		animator.Play("CombatStart");

		soundManager.PlaySound("WarHorn");
		soundManager.PlaySound("Whoosh");

		// With the default durations the whole sequence lasts 1 + 1 + 1 = 3 seconds of unpaused
		// time.
		yield return StartCoroutine(WaitSeconds(FadeInOutDuration));

		soundManager.PlaySound("Fight");

		yield return StartCoroutine(WaitSeconds(FightDuration));

		animator.Play("CombatStartBackwards");

		soundManager.PlaySound("SwordScrape");

		yield return StartCoroutine(WaitSeconds(FadeInOutDuration));

		Close();
	}

	private IEnumerator WaitSeconds(float seconds)
	{
		var elapsedTime = 0.0f;

		while (elapsedTime < seconds)
		{
			// Time.deltaTime is added only on unpaused frames, so each wait stretches by however
			// long the combat stays paused.
			if (combatManager == null || combatManager.Paused == false)
			{
				elapsedTime += Time.deltaTime;
			}
			yield return null;
		}
	}

	protected override void AfterClose()
	{
		base.AfterClose();
		this.Remove();
	}

}
