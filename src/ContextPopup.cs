/*
 * A sliding context popup: a UIPartSelector mode picks the visible layout, and its buttons forward
 * to stored callbacks. SetItemInfo stores the shared replace dictionary and must come before
 * SetAccelerateInfo, which writes into it. Once SetItemProgressInfo gives a positive total,
 * Updating fills every bar from the real time passed, updates the "time" text and closes at zero.
 * On show and on close, the first active panel is tweened from HideDistance to its origin or back
 * out, and the popup counts as showing or closing while that tween is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Items;
using Calnorex.Commons.Utils.View;

public class ContextPopup : GamePopup
{
    public enum Mode
    {
        None,
        Upgrade,
        Accelerate,
        Accelerate2,
        Accelerate3,
        Accelerate4,
        HeroAccelerate,
        HeroAccelerate2,
        ProgressOnly,
        InfoOnly,
        Clean,
        Build
    }

    private const float TWEEN_DURATION = 0.3f;

    /// <summary>
    /// Panels placed off to the right in Init; at show or close time only the first active one is
    /// tweened.
    /// </summary>
    public GameObject[] panelToAnim;

    /// <summary>
    /// The last tween started; Showing and Closing poll it, so BeforeShow and BeforeClose need to
    /// have found an active panel.
    /// </summary>
    private TweenPosition tween;

    public UIPartSelector displayModes;

    public UISprite[] barFill;

    public Action CloseCallback
    {
        private get;
        set;
    }

    private Dictionary<string, object> locReplaceObj;
    private string progressIconSprite;
    /// <summary>
    /// -1 means no progress; HasPorgressInfo checks only the total, so progress work starts only
    /// after SetItemProgressInfo gives a positive total.
    /// </summary>
    private int progressElapsedTime = -1;
    private int progressTotalTime = -1;
    private float creationTime = -1;

    private EventDelegate.Callback accelerateCallback;
    private EventDelegate.Callback adsCallback;
    private EventDelegate.Callback actionCallback;

    protected virtual float HideDistance
    {
        // Offset along x, 850 units, used both for the starting position and as the closing tween
        // target; subclasses may override it.
        get { return 850f; }
    }

    private bool HasPorgressInfo
    {
        get { return progressTotalTime > 0; }
    }

    public ContextPopup()
    {
        CloseButtonEnabled = false;
        BlockScreen = true;
        CloseOnBackgroundClick = true;
        BlockScreenTask = "InvisibleScreenBlocker";
    }

    protected override void Init()
    {
        base.Init();
        for (int i = 0; i < panelToAnim.Length; i++)
        {
            // Every panel starts off to the right, so BeforeShow can slide the active one to its
            // local origin.
            panelToAnim[i].transform.localPosition = HideDistance * Vector3.right;
        }
    }

    public void SetItemInfo(Dictionary<string, object> locReplaceObj, string state)
    {
        this.locReplaceObj = locReplaceObj;
        ItemStates.TryGetStatePrefix(state, out state);
        this.locReplaceObj["state"] = state;
        RefreshLocalization(locReplaceObj);
    }

    public void ChangeMode(Mode mode, IUIPartModel model)
    {
        // The enum name is the key passed to displayModes; for example, Mode.Accelerate2 becomes
        // "Accelerate2".
        displayModes.Show(mode.ToString(), model);
    }

    public void SetActionInfo(EventDelegate.Callback callback)
    {
        actionCallback = callback;
    }

    /// <summary>
    /// OnAction, OnAds and OnAccelerate are the button targets; each does nothing if its callback
    /// was never set.
    /// </summary>
    public void OnAction()
    {
        if (actionCallback != null)
        {
            actionCallback();
        }
    }

    public void SetRewardingAdsInfo(EventDelegate.Callback callback)
    {
        adsCallback = callback;
    }

    public void OnAds()
    {
        if (adsCallback != null)
        {
            adsCallback();
        }
    }

    public void SetAccelerateInfo(EventDelegate.Callback callback, int accelerateCost)
    {
        accelerateCallback = callback;
        // Writes into the dictionary from SetItemInfo, so that call must come first, and the texts
        // refresh at once.
        locReplaceObj["accelerateCost"] = accelerateCost;
        RefreshLocalization(locReplaceObj);
    }

    public void OnAccelerate()
    {
        if (accelerateCallback != null)
        {
            accelerateCallback();
        }
    }

    public void SetItemProgressInfo(int progressElapsedTime,
                                    int progressTotalTime,
                                    string iconSprite)
    {
        this.progressElapsedTime = progressElapsedTime;
        this.progressTotalTime = progressTotalTime;
        creationTime = Time.realtimeSinceStartup;
        progressIconSprite = iconSprite;
    }

    public override void Close()
    {
        if (CloseCallback != null)
        {
            CloseCallback();
            CloseCallback = null;
        }
        base.Close();
    }

    protected override void Updating()
    {
        if (HasPorgressInfo)
        {
            // Example: 100 of 300 s given, 5.2 s later elapsed is 105, each bar fills 0.35 and 195
            // s remain.
            int timePassed = (int)(Time.realtimeSinceStartup - creationTime);
            float elapsed = progressElapsedTime + timePassed;
            for (int i = 0; i < barFill.Length; i++)
            {
                barFill[i].fillAmount = elapsed / progressTotalTime;
            }
            int remainingTime = progressTotalTime - (int)elapsed;

            locReplaceObj["time"] = DateTimeHelper.Format(remainingTime, I18n);
            RefreshLocalization(locReplaceObj);
            if (remainingTime <= 0)
            {
                Close();
            }
        }
        base.Updating();
    }

    protected override void BeforeShow()
    {
        base.BeforeShow();

        for (int i = 0; i < panelToAnim.Length; i++)
        {
            if (panelToAnim[i].activeSelf)
            {
                // Only the first active panel slides, to local zero over 0.3 s; the break skips
                // the rest.
                tween = TweenPosition.Begin(panelToAnim[i],
                                            TWEEN_DURATION,
                                            Vector3.zero);
                break;
            }
        }
    }

    protected override void BeforeClose()
    {
        base.BeforeClose();

        for (int i = 0; i < panelToAnim.Length; i++)
        {
            if (panelToAnim[i].activeSelf)
            {
                tween = TweenPosition.Begin(panelToAnim[i],
                                            TWEEN_DURATION,
                                            HideDistance * Vector3.right);
                break;
            }
        }
    }

    protected override bool Showing()
    {
        // Showing lasts until the tween turns itself off when it ends.
        return tween.enabled;
    }

    protected override bool Closing()
    {
        return tween.enabled;
    }
}
