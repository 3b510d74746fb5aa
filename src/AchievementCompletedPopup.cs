/*
 * Shows an achievement toast that slides in, then slides back and closes itself. It stays for
 * about three seconds, or less if the background is clicked. Setup adds the popup to the static
 * AchievementsCompleted count, plays a sound, fills in the achievement code and starts ShowSlider.
 * Removing reverses the count and stops that coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Profiles;
using Calnorex.Game.Events.Achievements;

public class AchievementCompletedPopup : GamePopup
{
    public AchievementCompleteEventArgs EventArgs { get; set; }
    private const float TWEEN_DURATION = 0.7f;
    private const float HIDE_DISTANCE = 600f;
    private UITweener bottomLeftTweener;
    public GameObject bottomLeftAnchor;
    private bool closeIsTriggered = false;

    public AchievementCompletedPopup()
    {
        this.BlockScreen = true;
        this.CloseOnBackgroundClick = true;
        this.BlockScreenTask = "InvisibleScreenBlocker";
        this.CloseButtonEnabled = false;
        this.HidesHUDEnabled = false;
	}

    private bool IsTweenerCreated()
    {
        return bottomLeftTweener != null;
    }

    private void CreateTweener()
    {
        // Tweens the bottom-left anchor to the zero position over 0.7 seconds. ShowTweener and
        // HideTweener replay this same tweener forward and in reverse.
        bottomLeftTweener = TweenPosition.Begin(bottomLeftAnchor, TWEEN_DURATION, Vector3.zero);
    }

    /// <summary>
    /// Counts popups that have passed Setup but not yet Removing.
    /// </summary>
    public static int AchievementsCompleted { get; private set; }

    public override IEnumerator Setup()
    {
        AchievementsCompleted++;
        this.PlaySound();
        this.SetupView();
        this.CreateTweener();
        this.StartCoroutine(this.ShowSlider());
        yield return null;
    }

    private void PlaySound()
    {
        SoundManager soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
        soundManager.PlaySound("AchievementUnlocked");
    }

    private void SetupView()
    {
        Dictionary<string, object> arguments = new Dictionary<string, object>();
        // Without EventArgs, the filler receives an empty dictionary.
        if (EventArgs != null)
        {
            arguments["achievementCode"] = EventArgs.Achievement.Code;
        }

        this.GetComponent<LocaleFiller>().Refresh(arguments);
    }

    public void ShowTweener()
    {
        bottomLeftTweener.PlayForward();
    }

    public void HideTweener()
    {
        bottomLeftTweener.PlayReverse();
    }

    public bool IsPlayingTweener()
    {
        return bottomLeftTweener.isActiveAndEnabled;
    }

    protected override void HandleOnBackgroundClick()
    {
        // Only sets a flag. ShowSlider reads it, ends its wait early and still plays the slide-out
        // before closing.
        if (this.CloseOnBackgroundClick && this.IsShowing)
        {
            this.closeIsTriggered = true;
        }
    }

    public IEnumerator ShowSlider()
    {
        this.ShowTweener();

        // Waits while the tweener component stays active and enabled.
        while (this.IsPlayingTweener())
        {
            yield return null;
        }

        float waitTime = Time.time;

        // Example: shown at Time.time 10, the toast stays until 13 unless a click comes first.
        // Time.time is scaled time, so a changed timeScale stretches this wait.
        while (Time.time - waitTime < 3f && !closeIsTriggered)
        {
            yield return null;
        }

        this.HideTweener();

        while (this.IsPlayingTweener())
        {
            yield return null;
        }

        this.Close();
    }

    protected override void Removing()
    {
        // StopAllCoroutines keeps ShowSlider from calling Close on a popup that is already being
        // removed.
        AchievementsCompleted--;
        StopAllCoroutines();
        base.Removing();
    }
}
