/*
 * Drives one resource slot with two bars. The production bar shows the produced amount against
 * productivity, with a progress line moved along it. The capacity bar shows stored against maximum
 * and turns red when full. SetUp binds the code, the collect callback and the starting values and
 * draws them at once. CollectPressed forwards to the callback only when something has been
 * produced. The owner then calls TweenUpdateView with the new values, and Updating interpolates
 * both bars over 1.5 seconds. CollectAnimationCompleted then commits the targets, dispatches a
 * collected event and redraws. The current fields hold the values shown before an animation; the
 * final fields hold its targets.
 */
using UnityEngine;
using System;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Managers;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Unity;
using System.Xml.Serialization;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings.Views;
using System.Collections.Generic;
using Calnorex.Commons.Sounds;

public class VillageRewarSlotView : UpdateableActor
{
    /// <summary>
    /// X offset of the progress line at a full production bar. For example, a fill of 0.5 puts the
    /// line at 104.5.
    /// </summary>
    private const int FULL_POSITION = 209;

    private BasicEventManager basicEventManager;
    private InterpretSoundEvent interpretSoundEvent;

    private UITexture storageIcon;
    private UISprite storageProgress;
    private UISprite fillBarSprite;
    private UISprite resourceIcon;
    private GameObject progressLine;

    private int resourceCode;

    private Sound fillSoundFX;

    private float currentProgress;
    private float finalProgress;
    private float finalStoreRatio;
    /// <summary>
    /// Set to 1.5 seconds by TweenUpdateView.
    /// </summary>
    private float tweenDuration;

    /// <summary>
    /// Advances only while animating and is reset to zero when an animation completes.
    /// </summary>
    private float elapsedtime;

    /// <summary>
    /// True from TweenUpdateView until CollectAnimationCompleted; Updating does nothing while it is
    /// false.
    /// </summary>
    bool animating;

    private LocaleFiller localeFiller;

    private int currentQuantity;
    private int totalQuantity;
    private int finalQuantity;
    private int currentStored;
    private int finalStored;
    private int maxStored;
    private GameObject ProgressFx;
    private GameObject emptyStorageFx;

    private System.Action<int> OnCollect                            { get; set; }
    private ViewDefinition resourceView;

    protected TaskConfiguredManager taskConfiguredManager           = null;

    /// <summary>
    /// Reused for every text refresh; RefreshTexts overwrites the same four keys each time.
    /// </summary>
    private Dictionary<string, object> replace;

    override public bool RequiresContext
    {
        get { return false; }
    }

    protected override void Init()
    {
        base.Init();
    }

    public void SetUp(int resourceCode, 
                      Action<int> onCollect, 
                      int currentQuantity, 
                      int totalQuantity, 
                      int currentStored, 
                      int maxStored, 
                      String storageIconPath)
    {
        basicEventManager                                           = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
        taskConfiguredManager                                       = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
        interpretSoundEvent                                         = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");

        OnCollect                                                   = onCollect;
        this.resourceCode                                           = resourceCode;

        this.totalQuantity                                          = totalQuantity;
        this.currentStored                                          = currentStored;
        // The final stored amount starts equal to the current one, so the bar tint and the stored
        // ratios begin at rest.
        this.finalStored                                            = currentStored;
        this.maxStored                                              = maxStored;
        this.currentQuantity                                        = currentQuantity;
        this.storageIcon                                            = gameObject.GetComponentByName<UITexture>("icon");
        // The storage icon path gets ".png" added before loading.
        Texture2D tex                                               = AssetsManager.Load2<Texture2D>(storageIconPath + ".png");
        storageIcon.mainTexture                                     = tex;

        this.fillBarSprite                                          = gameObject.GetComponentByName<UISprite>("fillBar/bar");
        this.resourceIcon                                           = gameObject.GetComponentByName<UISprite>("fillBar/iconHolder/icon");
        // The resource icon and the sound name both come from the view definition for this
        // resource code.
        resourceView                                                = SettingsModel.Instance.GetSettings<ViewSettings>().GetViewDefinition(resourceCode);
        resourceIcon.spriteName                                     = resourceView.IconName;
        ProgressFx                                                  = gameObject.GetGameObjectByName("fillBar/progressLine/line 1/ProgressFx");
        emptyStorageFx                                              = gameObject.GetGameObjectByName("CompleteCollectFx");

        SetUpProgressIcons();

        localeFiller                                                = GetComponent<LocaleFiller>();

        replace                                                     = new Dictionary<string, object>();

        // The first text fill uses productivity as capacity and the produced amount as progress.
        RefreshTexts(totalQuantity, currentQuantity, currentStored);
    }

    public void TurnOnFX()
    {
        // Looks the effect objects up by path again rather than using the cached fields.
        gameObject.GetGameObjectByName("fillBar/progressLine/line 1/ProgressFx").SetActive(true);
        gameObject.GetGameObjectByName("CompleteCollectFx").SetActive(true);
    }

    public void TurnOffFX()
    {
        ProgressFx.SetActive(false);
        emptyStorageFx.SetActive(false);
    }

    public void ShowStorageFullFx()
    {
        // Runs the configured alpha notification task on the capacity bar sprite. That sprite is
        // set by SetUpProgressIcons, so SetUp must have run first.
        taskConfiguredManager.Execute("TweenAlphaNotification",
            new {
                sprite = storageProgress
            });
    }

    private void SetUpProgressIcons()
    {
        progressLine                                                = gameObject.GetGameObjectByName("fillBar/progressLine");

        storageProgress                                             = gameObject.GetComponentByName<UISprite>("capacityBar/front");
        // For example, 300 stored of 1000 fills 0.3 of the capacity bar.
        storageProgress.fillAmount                                  = (float)currentStored / (float)maxStored;
        storageProgress.color                                       = GetBarTintColor();

        // Zero productivity gives a progress of 0 instead of a division. For example, 40 of 100
        // gives 0.4, and the progress line below sits at x = 83.6.
        currentProgress                                             = totalQuantity == 0 ? 0 : (float)currentQuantity / (float)totalQuantity;
        finalProgress                                               = currentProgress;

        UIButton btnCollect                                         = gameObject.GetComponentByName<UIButton>("btnCollect");
        // The collect button is enabled only while the produced progress is non-zero.
        btnCollect.isEnabled                                        = (finalProgress != 0);


        fillBarSprite.fillAmount                                    = currentProgress;

        Vector3 lineTargetPosition                                  = progressLine.transform.localPosition;
        lineTargetPosition.x                                        = Mathf.Lerp(0, FULL_POSITION, currentProgress);
        progressLine.transform.localPosition                        = lineTargetPosition;
    }

    public Color GetBarTintColor()
    {
        // Compares the target stored amount, so a collect that fills storage turns the bar red at
        // the redraw after the animation.
        if (finalStored >= maxStored)
        {
            return Color.red;
        }
        else
        {
            return ColorUtils.Create(219, 255, 253);
        }
    }

    private void RefreshTexts(int capacity, int progress, int currentStored)
    {
        // The LocaleFiller receives values under the keys capacity, progress, stored and
        // maxStorage.
        this.replace["capacity"]                                    = capacity;
        this.replace["progress"]                                    = progress;
        this.replace["stored"]                                      = currentStored;
        this.replace["maxStorage"]                                  = maxStored;


        localeFiller.Refresh(this.replace);
    }

    public void TweenUpdateView(int quantity, int maxQuantity, int stored, int maxStored)
    {
        // Only the targets change here. The current fields keep their values as start points until
        // the animation completes.
        this.finalStored                                            = stored;
        this.maxStored                                              = maxStored;
        this.finalQuantity                                          = quantity;
        // Zero productivity gives a target progress of 0. For example, collecting everything gives
        // 0 of 100, so the bar animates down to empty.
        this.finalProgress                                          = maxQuantity == 0 ? 0 : (float)quantity / (float)maxQuantity;
        this.tweenDuration                                          = 1.5f;
        this.animating                                              = true;

        ProgressFx.SetActive(true);

        // Plays the "Collect" sound event under the resource view's name.
        interpretSoundEvent.NotifyEvent("Collect", resourceView.Name);

    }

    protected override void Updating()
    {
        if (animating)
        {
            // Each frame blends from the start to the target by elapsed / duration. For example,
            // after 0.75 of 1.5 seconds the production bar is halfway from 0.8 to 0, at 0.4.
            if (elapsedtime < tweenDuration)
            {
                fillBarSprite.fillAmount                            = Mathf.Lerp(currentProgress, finalProgress, elapsedtime / tweenDuration);

                elapsedtime                                         += Time.deltaTime;

                Vector3 targetLinePosition                          = progressLine.transform.localPosition;
                // The progress line follows the bar's current fill, not the final target.
                targetLinePosition.x                                = Mathf.Lerp(0, FULL_POSITION, fillBarSprite.fillAmount);
                progressLine.transform.localPosition                = targetLinePosition;

                // A maximum of zero gives a ratio of 0 instead of a division.
                float currentStoreRatio                             = maxStored == 0 ? 0 : (float)currentStored / (float)maxStored;
                finalStoreRatio                                     = maxStored == 0 ? 0 : (float)finalStored / (float)maxStored;

                storageProgress.fillAmount                          = Mathf.Lerp(currentStoreRatio, finalStoreRatio, elapsedtime / tweenDuration);

                // The progress text is blended from finalQuantity to currentQuantity by the bar's
                // fill. The stored text is the capacity bar's fill times maxStored, cut to an
                // integer.
                RefreshTexts(totalQuantity,
                    (int)Mathf.Lerp(finalQuantity, currentQuantity, fillBarSprite.fillAmount),
                    (int)Mathf.Lerp(0, maxStored, storageProgress.fillAmount));
            }
            else
            {
                // Runs on the first frame where elapsed time reaches the duration.
                CollectAnimationCompleted();
            }
        }
    }

    private void CollectAnimationCompleted()
    {
        // The event carries the resource code so listeners can tell which slot finished.
        basicEventManager.Dispatch(this, new VillageRewardsCollectedEventArgs(resourceCode));

        this.animating                                              = false;
        this.elapsedtime                                            = 0;

        // The targets become the new current values, so a later animation starts from what is
        // shown now.
        this.currentQuantity                                        = finalQuantity;
        this.currentProgress                                        = finalProgress;
        this.currentStored                                          = finalStored;

        // The empty-storage effect appears when collecting left nothing produced.
        if (currentQuantity == 0)
        {
            emptyStorageFx.SetActive(true);
        }

        // Redraws both bars statically. This also disables the collect button when progress is now
        // zero.
        SetUpProgressIcons();
        RefreshTexts(totalQuantity, currentQuantity, currentStored);

        // Flashes only when the final stored ratio is exactly 1.
        if (finalStoreRatio == 1f)
        {
            ShowStorageFullFx();
        }
    }

    public void CollectPressed()
    {
        // Presses are ignored while nothing has been produced.
        if (currentQuantity != 0)
        {
            OnCollect(resourceCode);
        }
    }
}
