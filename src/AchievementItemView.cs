/*
 * Drives one row of the achievements list: when given an AchievementSlot it sets the collect
 * button, check mark, collect group, progress bar and first reward icon from the achievement's
 * Completed, Collected and Progress values. Clicking the collect button runs OnCollect. OnCollect
 * asks the achievement facade to collect and, on success, switches the row to its collected look
 * and tells the owning popup to refresh its tab markers. SetData must run before OnCollect, since
 * OnCollect reads the slot that SetData stores.
 */
using System;

using UnityEngine;

using Calnorex.Game.Facades.Achievements;
using Calnorex.Game.Models.Achievements;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

/// <summary>
/// Achievement item view properties.
/// </summary>
public class AchievementItemView : GenericSlotView
{
    /// <summary>
    /// Paths are looked up under this view's own gameObject. The button sits inside the collect
    /// group, so hiding the group also hides the button.
    /// </summary>
    private const string BTN_COLLECT = "collectGroup/btnCollect";
    private const string CHECK = "check";
    private const string COLLECT_GROUP = "collectGroup";

    private AchievementSlot slot;

    public override bool RequiresContext
    {
        get { return false; }
    }

    /// <summary>
    /// Casts the generic slot to AchievementSlot, so any other slot type throws
    /// InvalidCastException before the view is built.
    /// </summary>
    public override void SetData(IGenericSlot slot)
    {
        base.SetData(slot);

        this.slot = (AchievementSlot) slot;
        SetupView();
    }

    public void OnCollect()
    {
        // A press does nothing unless the achievement is completed and not yet collected.
        if (!slot.Achievement.Collected && slot.Achievement.Completed)
        {
            var achievementFacade = Context.Instance.GetObject<AchievementFacade>("achievementFacade");
            var collectResult = achievementFacade.TryCollect(slot.Achievement.Code);
            if (collectResult.Success)
            {
                var soundManager = Context.Instance.GetObject<SoundManager>();
                soundManager.PlaySound("CollectAchievement");
                
                // Puts the row in the same state SetupView gives a collected achievement: button
                // off, check mark on, collect group hidden.
                var btnCollect = UnityUtils.GetComponentByName<UIButton>(gameObject, BTN_COLLECT);
                NGUIUtils.SetButtonState(gameObject, BTN_COLLECT, false);
                btnCollect.enabled = false;

                var checkMark = UnityUtils.GetComponentByName<UISprite>(gameObject, CHECK);
                checkMark.enabled = true;
                
                UnityUtils.GetGameObjectByName(gameObject, COLLECT_GROUP).SetActive(false);
                
                // Re-checks the popup's tab markers, so a tab's sign can turn off once nothing in
                // it is ready to collect.
                slot.Popup.UpdateSign();
            }
            else
            {
                Debug.Log("Cant Collect!");
            }
        }
    }

    private void SetupView()
    {
        var achievement = slot.Achievement;

        var btnCollect = UnityUtils.GetComponentByName<UIButton>(gameObject, BTN_COLLECT);
        // The button is active only for a completed, uncollected achievement. For example,
        // Completed=true and Collected=false enable it, and Collected=true disables it.
        NGUIUtils.SetButtonState(gameObject, BTN_COLLECT, achievement.Completed && !achievement.Collected);
        EventDelegate.Add(btnCollect.onClick, () => OnCollect());

        var checkMark = UnityUtils.GetComponentByName<UISprite>(gameObject, CHECK);
        checkMark.enabled = achievement.Collected;

        UnityUtils.GetGameObjectByName(gameObject, COLLECT_GROUP).SetActive(!achievement.Collected);

        var bar = UnityUtils.GetComponentByName<UISprite>(gameObject, "progressBar/bar");
        // Progress is used directly as a 0..1 fill fraction; 0.5 fills half the bar.
        bar.fillAmount = achievement.Progress;

        // Only the first reward gets an icon here. With no rewards, null is passed and the reward0
        // icon is hidden.
        SetupReward(0, achievement.Rewards.Count > 0 ? achievement.Rewards[0] : null);
    }

    private void SetupReward(int index, Calnorex.Commons.Facades.Items.ItemInfo itemInfo)
    {
        // The format uses {0} twice, so index 0 gives collectGroup/reward0Holder/reward0Icon.
        var rewardSprite = UnityUtils.GetComponentByName<UISprite>(gameObject, 
            string.Format("collectGroup/reward{0}Holder/reward{0}Icon", index.ToString()));

        if (itemInfo == null)
        {
            rewardSprite.enabled = false;
            return;
        }

        NGUIUtils.ChangeSprite(rewardSprite, itemInfo.atlasName, itemInfo.iconName);
    }
}
