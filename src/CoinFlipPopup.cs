/*
 * Plays a coin flip that always lands on a preset team, then closes and removes itself. Create
 * builds the popup through the popup manager and stores the target team. Init shows the matching
 * result label and sets the "side" value. After the popup is shown, FlipTo spins the coin with
 * eased rotation, holding while combat is paused, then plays the result effects and voice before
 * closing.
 */
using System.Collections;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;
using UnityEngine;

public class CoinFlipPopup : GamePopup
{
	public float FlipTime = 1.2f;
	/// <summary>
	/// Count of full extra turns added to the target angle, so the coin spins that many times
	/// before stopping on the team's side.
	/// </summary>
	public float FlipCount = 15;
	public float BlueAngle = 90;
	public float RedAngle = 270;
	public float WaitBeforeVoice = .3f;
	public float WaitBeforeClose = 2.5f;

	public GameObject CoinHolder;
	public Animator ResultAnimator;
	public GameObject ResultBlueLabel;
	public GameObject ResultRedLabel;

	public GameObject FlipFX1;
	public GameObject FlipFX2;
	public GameObject ResultFXBlue;
	public GameObject ResultFXRed;

	string RESULT_ANIMATION = "Result";

	Team targetResult;
	SoundManager soundManager;
	CombatManager combatManager;

	public CoinFlipPopup ()
		:base()
	{
		LayerType = PopupLayerType.UI_3D;
		BlockScreen = true;
	    BlockScreenTask = "InvisibleScreenBlocker";
		CloseButtonEnabled = false;
		CloseOnBackgroundClick = false;
		CloseOnEscapePressed = false;
		
		showLoadingEnable = false;
	}

	public static CoinFlipPopup Create (Team targetResult)
	{
		PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		CoinFlipPopup popUp = popupManager.Create<CoinFlipPopup>("CoinFlipPopup"); 
		popUp.targetResult = targetResult;

		return popUp;
	}

	protected override void Init ()
	{
		base.Init ();

		soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
		combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
		
		ResultBlueLabel.SetActive(targetResult == Team.Blue);
		ResultRedLabel.SetActive(targetResult == Team.Red);
		// The team name fills the "side" localization value.
		SetReplaceValue("side", targetResult.ToString());
	}

	protected override void AfterShow()
	{
		base.AfterShow();

		FlipToTarget();
	}

	public void FlipToTarget()
	{
		float targetAngle = targetResult == Team.Blue ? BlueAngle : RedAngle;
		StartCoroutine(FlipTo(targetAngle));
	}

	IEnumerator FlipTo(float targetAngle)
	{
		soundManager.PlaySound("FlipWhoosh");
		float elapsedTime = 0;
		// The spin always starts from BlueAngle; with defaults, a Red result eases from 90 to 270
		// + 15 * 360 = 5670 degrees over 1.2 seconds.
		float startingAngle = BlueAngle;
		float angle = 0;

		targetAngle += FlipCount * 360;

		while (elapsedTime < FlipTime) 
		{
			// While combat is paused, elapsed time does not advance, so the spin freezes and then
			// resumes where it stopped.
			if (combatManager.Paused)
			{
				yield return null;
				continue;
			}
			angle = Easing.Tween(startingAngle, targetAngle, elapsedTime / FlipTime, Easing.Float.EaseInSine);

			CoinHolder.transform.localEulerAngles = new Vector3(0, angle, 0);
			elapsedTime += Time.deltaTime;

			yield return null;
		}

		// Snaps to the exact final angle, since the loop exits before the tween reaches its end.
		CoinHolder.transform.localEulerAngles = new Vector3(0, targetAngle, 0);
		FlipFX1.SetActive(false);
		FlipFX2.SetActive(false);
		ResultFXBlue.SetActive(targetResult == Team.Blue);
		ResultFXRed.SetActive(targetResult == Team.Red);
		ResultAnimator.Play(RESULT_ANIMATION);
		soundManager.PlaySound("FlipEnd");

		yield return new WaitForSeconds(WaitBeforeVoice);
		// The sound name is built from the team, for example "BlueFirst".
		soundManager.PlaySound(targetResult + "First");

		// Together with the first wait, this makes WaitBeforeClose the total time after the flip
		// ends; with defaults that is 0.3 and then 2.2 seconds.
		yield return new WaitForSeconds(WaitBeforeClose - WaitBeforeVoice);

		Close();
	}

	protected override void AfterClose()
	{
		base.AfterClose();

		Remove();
	}
}
