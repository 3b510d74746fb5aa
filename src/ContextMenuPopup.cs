/*
 * Runs a context menu for a selected item: callers fill a shared localisation replace dictionary,
 * pick one of four button layouts and switch buttons on inside it. SetItemInfo has to come before
 * SetAccelerateInfo, AddButtonInfo and SetButtonInfo, because those write into its dictionary or
 * read its chosen layout. After SetItemProgressInfo, each Updating frame moves the bar on by the
 * real time since that call, rewrites the "time" text and closes the popup when no time is left.
 * Closing runs the one-shot CloseCallback and can show the current HUD again.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Service;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Armies;

public class ContextMenuPopup : GamePopup
{
    private const int BUTTONS_WIDTH = 105;

    /// <summary>
    /// Button arrays, one per layout; GetButtonsSet picks one by ButtonsSet value, and the indices
    /// given to SetButtonInfo index into that array.
    /// </summary>
    public GameObject[] ButtonsSBBS;
    public GameObject[] ButtonsSBS;
    public GameObject[] ButtonsSS;
    public GameObject[] ButtonsBBBB;

    public UILabel nameLabel;
    public UILabel ProgressDescriptionLabel;
    public UILabel Info;

    public GameObject progressBarContainer;

    public GameObject Accelerate;
    public GameObject RewardingAds;

    public UILabel accelerateCostLabel;

    public UIButton accelerateButton;
    public UIButton rewardingAdsButton;

    public UISprite barFill;
    public UILabel timeLabel;

    protected Color blueOutline = new Color(43 / 255f, 68 / 255f, 100 / 255f);
    protected Color redOutline = new Color(109 / 255f, 27 / 255f, 27 / 255f);

    private CameraInput cameraInput;

    /// <summary>
    /// Progress snapshot: elapsed and total seconds as given, plus the realtime clock at that
    /// moment, so Updating can add the time passed since.
    /// </summary>
    private int progressElapsedTime;
    private int progressTotalTime;
    private float creationTime;
    private bool isUpgrading;
    /// <summary>
    /// The caller's own dictionary instance, stored by SetItemInfo; later writes of
    /// "accelerateCost" and "time" land in it, so the caller sees them too.
    /// </summary>
    private Dictionary<string, object> locReplaceObj;
    private ButtonsSet buttonsSetId;
    /// <summary>
    /// Next free button index for AddButtonInfo; it only grows, so buttons fill the layout in call
    /// order from index 0.
    /// </summary>
    private int addedButtons;

    public ContextMenuPopup()
    {
        ShowHudAfterClose = true;

        BlockScreenTask = "InvisibleScreenBlocker";
        BlockScreen = true;
        CloseButtonEnabled = false;
        showLoadingEnable = false;
    }

    private bool HasAccelerate
    {
        get { return accelerateButton != null && accelerateButton.isActiveAndEnabled; }
    }

    /// <summary>
    /// Follows the container's own active flag, so HideItemProgressInfo also switches off the
    /// per-frame progress work in Updating.
    /// </summary>
    private bool HasPorgressInfo
    {
        get { return progressBarContainer.activeSelf; }
    }

    public bool ShowHudAfterClose { get; set; }

    public CloseCallBack CloseCallback
    {
        private get;
        set;
    }    

    protected override bool CloseOnCameraInput
    {
        get { return true; }
    }

    protected override void Init()
    {
        base.Init();
        cameraInput = Context.Instance.GetObject<CameraInput>("cameraInput");
        SetTexts();
    }

    private void SetTexts()
    {
        // Applies whatever keys locReplaceObj holds at Init, so values set before the popup
        // initialises show at once.
        RefreshLocalization(locReplaceObj);
    }

    private GameObject[] GetButtonsSet(ButtonsSet setId)
    {
        switch (setId)
        {
            case ButtonsSet.SBBS:
                return ButtonsSBBS;

            case ButtonsSet.BBBB:
                return ButtonsBBBB;

            case ButtonsSet.SBS:
                return ButtonsSBS;

            case ButtonsSet.SS:
                return ButtonsSS;

            // Values outside the four named members fall back to the SBBS layout.
            default:
                return ButtonsSBBS;
        }
    }

    public void SetRewardingAdsInfo(EventDelegate.Callback callback)
    {
        RewardingAds.SetActive(true);
        EventDelegate.Add(rewardingAdsButton.onClick, callback);
    }

    public void SetAccelerateInfo(EventDelegate.Callback callback, int accelerateCost)
    {
        // The caller's callback is added as one-shot, and OnAccelerate is added after it and
        // removes itself on its first run, so neither handler from one call fires twice.
        EventDelegate.Add(accelerateButton.onClick, callback, true);
        EventDelegate.Add(accelerateButton.onClick, OnAccelerate);

        // Writes into the dictionary stored by SetItemInfo, so SetItemInfo must run first.
        locReplaceObj["accelerateCost"] = accelerateCost;
    }

    public void HideRewaringAdsInfo()
    {
        RewardingAds.SetActive(false);
    }

    public void HideAccelerateInfo()
    {
        Accelerate.SetActive(false);

        // Moves the progress bar and its label 0.2 world units along x into the room left by the
        // hidden accelerate block; each further call moves them again.
        progressBarContainer.transform.position = new Vector3(progressBarContainer.transform.position.x + 0.2f,
                                                               progressBarContainer.transform.position.y,
                                                               progressBarContainer.transform.position.z);

        ProgressDescriptionLabel.transform.position = new Vector3(ProgressDescriptionLabel.transform.position.x + 0.2f,
                                                                  ProgressDescriptionLabel.transform.position.y,
                                                                  ProgressDescriptionLabel.transform.position.z);
    }

    public void SetItemInfo(Dictionary<string, object> locReplaceObj, ButtonsSet buttonsSetId, string state)
    {
        isUpgrading = isUpgrading;
        this.locReplaceObj = locReplaceObj;
        // The out argument replaces state with whatever TryGetStatePrefix yields, whatever it
        // returns, and that value becomes the "state" key.
        ItemStates.TryGetStatePrefix(state, out state);
        this.locReplaceObj["state"] = state;
        this.buttonsSetId = buttonsSetId;
    }

    public void SetItemProgressInfo(int progressElapsedTime, int progressTotalTime, string iconSprite)
    {
        this.progressElapsedTime = progressElapsedTime;
        this.progressTotalTime = progressTotalTime;
        // Marks the realtime clock, so that Updating counts time passed from this call.
        creationTime = Time.realtimeSinceStartup;
    }

    public void SetUserBadgeInfo(int battlePoints)
    {
        UnityUtils.GetComponentInChildren<UserBadgeView>(gameObject).Setup(battlePoints);
    }

    public void HideItemProgressInfo()
    {
        ProgressDescriptionLabel.gameObject.SetActive(false);
        progressBarContainer.SetActive(false);
    }

    public void HideInfo()
    {
        Info.gameObject.SetActive(false);
    }

    public void AddButtonInfo(
            string spriteName,
            EventDelegate.Callback callback,
            bool enabled = true)
    {
        // Example: three calls fill indices 0, 1 and 2 of the chosen layout; a call past the
        // array's length throws from the index lookup in SetButtonInfo.
        SetButtonInfo(addedButtons, spriteName, callback, enabled);
        addedButtons++;
    }

    public void SetButtonInfo(
            int index,
            string spriteName,
            EventDelegate.Callback callback,
            bool enabled = true)
    {
        // The layout comes from buttonsSetId; before SetItemInfo sets it, the field holds its
        // default, SS, the first enum member.
        GameObject[] ButtonsSet = GetButtonsSet(buttonsSetId);
        GameObject button = ButtonsSet[index];
        button.SetActive(true);

        // The child named spriteName is the icon to show; if it is not found, the error is only
        // logged and the button is still set up.
        var t = button.transform.FindChild(spriteName);
        if (t != null)
        {
            t.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError("[ContextMenuPopup::SetButtonInfo] Cannot find sprite with name " + spriteName);
        }
        
        // Every UIButton on the object gets the enabled flag, but the click callback goes only to
        // the first one.
        UIButton[] buttons = button.GetComponents<UIButton>();
        foreach (var b in buttons)
        {
            b.isEnabled = enabled;
        }

        EventDelegate.Add(buttons[0].onClick, callback);
    }

    protected override void AfterClose()
    {
        if (ShowHudAfterClose)
        {
            WorldSwitcher.CurrentHud.Show();
        }
    }

    protected void OnAccelerate()
    {
        // Removes itself on the first accelerate click, so together with the one-shot callback the
        // button is left with no accelerate handlers.
        EventDelegate.Remove(accelerateButton.onClick, OnAccelerate);
    }

    protected override void Updating()
    {
        if (HasPorgressInfo)
        {
            // Whole seconds since SetItemProgressInfo, truncated. Example: 30 of 120 s given, 10.7
            // s later timePassed is 10, elapsed 40, fill 40/120 ≈ 0.33 and remainingTime 80.
            int timePassed = (int)(Time.realtimeSinceStartup - creationTime);
            float elapsed = progressElapsedTime + timePassed;

            barFill.fillAmount = elapsed / progressTotalTime;

            int remainingTime = progressTotalTime - (int)elapsed;

            locReplaceObj["time"] = DateTimeHelper.Format(remainingTime, I18n);
            RefreshLocalization(locReplaceObj);
        
            // When the time runs out, the popup closes by itself.
            if (remainingTime <= 0)
            {
                Close();
            }
        }
        base.Updating();
    }

    public override void Close()
    {
        // Cleared after running, so a later Close does not call it again.
        if (CloseCallback != null)
        {
            CloseCallback();
            CloseCallback = null;
        }
        base.Close();
    }

    public enum ButtonsSet
    {
        SS,
        SBS,
        SBBS,
        BBBB,
    }

    public delegate void CloseCallBack();
}
