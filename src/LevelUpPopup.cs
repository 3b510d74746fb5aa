/*
 * Level-up popup that gathers the rewards for the player's current level, lists them in a grid and
 * reveals them one by one. Init reads the level from the user stats facade, looks up that level's
 * definition and merges its rewards by name into rewardsInfo. AfterShow creates one LevelUpItem
 * per merged reward and starts the timed reveal. Continue first skips the reveal; once every item
 * is shown, it runs OnContinue once and closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Stats;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Stats;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Users;
using Calnorex.Game.View.Skin;

public class LevelUpPopup : GamePopup
{
    [HideInInspector]
    public Action OnContinue;
    public UIGrid RewardsGrid;
    public Animator PopupAnimator;

    private ViewSettings viewSettings;

    private List<LevelUpItem> rewards;

    /// <summary>
    /// A value set before Init fills the "level" text; Init then replaces it with the level read
    /// from the stats facade.
    /// </summary>
    public int? CurrentLevel = null;

    public float EntryAnimationSecs = 0.5F;

    private bool closing = false;

    private bool showRewardCompleted = false;

    #region Low level
    private Dictionary<string, ItemInfo> rewardsInfo = new Dictionary<string, ItemInfo>();
    #endregion

    public LevelUpPopup()
    {
        this.HidesHUDEnabled = true;
        this.BlockScreen = true;
        this.CloseOnBackgroundClick = false;
        this.CloseButtonEnabled = false;
    }

    protected override void Init()
    {
        base.Init();

        this.viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        this.rewards = new List<LevelUpItem>();

        if (CurrentLevel.HasValue)
        {
            this.SetReplaceValue("level", this.CurrentLevel.Value);
            this.SetReplaceValue("result", "LevelUp");
        }

        RefreshLocalization();

        // The level read here, not any value set earlier, picks the level definition and its
        // rewards.
        this.CurrentLevel = GetCurrentLevel();
        
        var levelDefinition = this.GetLevelDefinition(this.CurrentLevel.Value);

        SetupRewards(levelDefinition);
    }

    #region Public interface

    public void AddRewards(List<ItemInfo> newRewards)
    {
        foreach (ItemInfo reward in newRewards)
        {
            AddReward(reward);
        }
    }

    /// <summary>
    /// Merges by name: adding 100 "gold" and then 50 "gold" leaves one entry of 150. The first
    /// ItemInfo stored for a name is changed in place, so the caller's object sees the new
    /// quantity.
    /// </summary>
    public void AddReward(ItemInfo newReward)
    {
        if (this.rewardsInfo.ContainsKey(newReward.name))
        {
            this.rewardsInfo[newReward.name].quantity += newReward.quantity;    
        }
        else
        {
            this.rewardsInfo[newReward.name] = newReward;    
        }
    }

    #endregion

    private int GetCurrentLevel()
    {
        var statsFacade = Context.Instance.GetObject<UserStatsFacade>("userStatsFacade");
        return statsFacade.GetLevelValue();
    }
    
    private LevelDefinition GetLevelDefinition(int level)
    {
        var statSettings = SettingsModel.Instance.GetSettings<StatSettings>();
        var statDefinition = statSettings.GetDefinition<LeveledStatDefinition>(StatUnit.Xp);
        var levelDefinition = statDefinition.GetLevelByNum(level);

        return levelDefinition;
    }

    private void SetupRewards(LevelDefinition levelDefinition)
    {
        var gameItemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        var gameObjectRewards = new List<ItemInfo>(gameItemFacade.GetRewardsItemInfos(levelDefinition.Reward));
        this.AddRewards(gameObjectRewards);
    }

    /// <summary>
    /// Fades in each item 0.8 s after the previous one, then marks the reveal complete. With five
    /// rewards, the last fade starts at 3.2 s and completion follows at 4.0 s.
    /// </summary>
    private IEnumerator ShowRewards()
    {
        foreach (LevelUpItem rewardItem in this.rewards)
        {
            rewardItem.FadeIn();
            yield return new WaitForSeconds(0.8f);
        }

        this.showRewardCompleted = true;
    }

    private void AccelerateRewardsShow()
    {
        // Stops the reveal coroutine, along with any other coroutine on this popup, and puts every
        // item straight into its On state.
        StopAllCoroutines();
        foreach (LevelUpItem rewardItem in this.rewards)
        {
            rewardItem.GoToOn();
        }

        this.showRewardCompleted = true;
    }

    private void FillGrid()
    {
        foreach (ItemInfo rewardInfo in this.rewardsInfo.Values)
        {
            AddResultItem(rewardInfo);
        }

        RewardsGrid.Reposition();
    }

    private void AddResultItem(ItemInfo rewardInfo)
    {
        this.AddResultItem(rewardInfo.name, rewardInfo.iconName, rewardInfo.atlasName, rewardInfo.quantity);
    }

    private void AddResultItem(string name, string iconName, string atlasName, int quantity)
    {
        // Icon names are resolved with the blue team as the skin key.
        var skinKeys = new Dictionary<String, String> {
            { "teamId", Team.Blue.ToString() }
        };

        LevelUpItem item = null;
        GameObject itemPrefab = UnityUtils.LoadPrefab("Popups/LevelUpItem");
        if (itemPrefab != null)
        {
            // LoadPrefab gives a new instance of the prefab, so each reward gets its own item,
            // set up and moved under the grid.
            item = itemPrefab.GetComponent<LevelUpItem>();
            item.SetInfo(NameResolver.Resolve(iconName, skinKeys), atlasName, quantity);
        }
        
        if (item != null)
        {
            item.transform.AttachToParent(RewardsGrid.transform);
            this.rewards.Add(item);
        }
    }

    /// <summary>
    /// Items are built here rather than in Init, so rewards added between Init and showing are
    /// included.
    /// </summary>
    protected override void AfterShow()
    {
        FillGrid();
        if (this.PopupAnimator != null)
            this.PopupAnimator.Play("LevelUp");
        StartCoroutine(ShowRewards());
    }

    protected override void HandleOnBackgroundClick()
    {
        ContinuePressed();
    }

    public void ContinuePressed()
    {
        // The first press during the reveal only accelerates it. A later press runs OnContinue,
        // clears it so it cannot run twice, and closes; closing then blocks further presses.
        if (this.showRewardCompleted)
        {
            if (!this.closing)
            {
                if (OnContinue != null)
                {
                    this.OnContinue();
                    OnContinue = null;
                }
                this.Close();
                this.closing = true;
            }
        }
        else
        {
            AccelerateRewardsShow();
        }
    }
}
