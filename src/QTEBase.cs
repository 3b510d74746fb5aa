/*
 * Base for quick-time event views. After Init it waits InitialDelay, then advances elapsedTime so
 * that CurrentPosition tweens from 0 toward a random perfectAccuracy over MaxTime. A new finger
 * touch calls the subclass's Tapped, and running past MaxTime plus 0.7 seconds calls TimedOut.
 * Under autoplay, AutoPlay taps once the target is reached. Subclasses end play by setting tapped
 * or timedOut; the view then removes itself after CompletedDelay, and results travel back through
 * the shared QTEInfo and the accuracy popup.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Combat.QTE;

public abstract class QTEBase : UpdateableActor
{
    public GameObject TapFx;
    /// <summary>
    /// Seconds since the initial delay ended; this drives CurrentPosition.
    /// </summary>
    protected float elapsedTime;
    /// <summary>
    /// Seconds spent in the initial delay. Restart does not clear it, so the delay is not replayed.
    /// </summary>
    protected float initialTime;
    protected bool tapped;
    protected bool timedOut;
    private float completionTime;
    /// <summary>
    /// Stays true while fingers are held after a tap, so one touch triggers only one Tapped.
    /// </summary>
    private bool tapping;
    /// <summary>
    /// The target position, between 0.65 and 0.8, chosen once in Init.
    /// </summary>
    protected float perfectAccuracy;
    private InputFacade inputFacade;
    private PopupManager popupManager;
    private SoundManager soundManager;

    protected QTEInfo info;

    protected abstract Transform GetTapFxHolder();

    protected virtual string TapFX { get { return info.TapFX; } }

    protected virtual string BackgroundFX { get { return info.BackgroundFX; } }

    public bool Playing
    {
        get { return !tapped && !timedOut; }
    }

    public bool InitialDealayCompleted
    {
        get { return initialTime >= info.InitialDelay; }
    }

    protected bool autoplay { get { return CinematicManager.AutoplayCinematic; } }

    protected float CurrentPosition
    {
        // The ratio elapsedTime / MaxTime is fed to the easing named in info. For example, MaxTime
        // 0.2 with 0.1 s elapsed gives a ratio of 0.5.
        get { return Easing.Tween(0.0f, perfectAccuracy, elapsedTime / info.MaxTime, ratioEasing); }
    }

    protected Easing.Float.EaseFunction ratioEasing
    {
        get { return Easing.Float.EaseByType[info.Easing]; }
    }

    private bool initialAutoplayValue;

    /// <summary>
    /// Init and the properties read info, so it has to be set before Init runs.
    /// </summary>
    public void SetInfo(QTEInfo newInfo)
    {
        info = newInfo;
    }

    protected virtual void Restart()
    {
        elapsedTime = 0;
        tapped = false;
        timedOut = false;
        completionTime = 0;
    }

    protected override void Init()
    {
        initialAutoplayValue = autoplay;
        elapsedTime = 0;
        tapped = false;
        timedOut = false;
        completionTime = 0;
        perfectAccuracy = GetPerfectAccuracy();
        base.Init();

        inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
        popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
        soundManager = Context.Instance.GetObject<SoundManager>("soundManager");

        soundManager.PlaySound(BackgroundFX);
    }

    protected virtual void Tapped()
    {
    }

    protected virtual void TimedOut()
    {
    }

    protected virtual float GetPerfectAccuracy()
    {
        return Random.Range(0.65f, 0.8f);
    }

    public void ShowAccuracyMessage()
    {
        info.TimedOut = timedOut;

        CombatQTEMessagePopup popup = popupManager.Create<CombatQTEMessagePopup>("Combat/QTEMessagePopup");
        popup.info = info;
        popupManager.Show(popup);

        soundManager.PlaySound("QTEResult");
    }

    protected void PlayTapFX()
    {
        soundManager.PlaySound(TapFX);
    }

    protected override void Updating()
    {
        base.Updating();

        // Switching autoplay during the event restarts the timing, so the player or the autoplayer
        // starts again from position 0.
        if (initialAutoplayValue != autoplay)
        {
            initialAutoplayValue = autoplay;
            Restart();
        }
        else if (Playing)
        {
            initialTime += Time.deltaTime;

            if (InitialDealayCompleted)
            {                
                elapsedTime += Time.deltaTime;

                if (!autoplay)
                {
                    // While a finger is still held from an earlier tap, control goes on to the
                    // timeout check instead.
                    if (inputFacade.ActiveFingersCount > 0 && !tapping)
                    {
                        Tapped();
                        ShowTapFx();
                        PlayTapFX();
                        tapping = true;
                    }
                    else if (elapsedTime >= info.MaxTime + 0.7f)
                    {
                        // With MaxTime 0.2, the timeout comes 0.9 s after the initial delay.
                        TimedOut();
                    }

                    if (inputFacade.ActiveFingersCount <= 0)
                    {
                        tapping = false;
                    }
                }
                else
                {
                    AutoPlay();
                }
            }
        }
        else
        {
            // The view removes itself only outside autoplay; under autoplay a finished event stays
            // until autoplay changes.
            if (!autoplay)
            {
                completionTime += Time.deltaTime;
                if (completionTime >= info.CompletedDelay)
                {
                    Remove();
                }
            }
        }
    }

    protected virtual void AutoPlay()
    {
        if(CurrentPosition >= perfectAccuracy)
        {
            Debug.Log("AutoTap");
            Tapped();
            ShowTapFx();
            PlayTapFX();
        }
    }

    /// <summary>
    /// Spawns a copy of the TapFx prefab under the subclass's holder, with zero local position and
    /// unit scale.
    /// </summary>
    protected void ShowTapFx()
    {
        GameObject popupFX = Instantiate(TapFx);
        popupFX.transform.AttachToParent(GetTapFxHolder());
        popupFX.transform.localPosition = Vector3.zero;
        popupFX.transform.localScale = Vector3.one;
    }
}
