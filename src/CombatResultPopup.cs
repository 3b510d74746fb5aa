/*
 * Shows the end-of-combat result: a localized victory or defeat title, arena points, a grid of
 * merged rewards, optional mission rewards and an optional ad button. Callers set the flags and
 * feed rewards through AddReward, AddRewards and AddMissionRewards. Init then builds the texts,
 * buttons, skin color and music. AfterShow turns the collected rewardsInfo into CombatResultItem
 * entries and starts the ShowRewards coroutine, which fades them in one by one. The
 * showRewardCompleted flag splits every button press in two: while rewards are still appearing a
 * press only finishes the animation, and afterwards it closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Users;

public class CombatResultPopup : GamePopup
{
    public GameObject PVPLossHolder;
    public GameObject PVPWinHolder;
    public GameObject RewardsHolder;
    public GameObject MissionRewardHolder;
    public UIGrid RewardsGrid;
    public UIWidget RewardsBar;
    /// <summary>
    /// Slots filled by index in dungeon mode by AddMissionRewards; rewards beyond the slot count
    /// are not shown.
    /// </summary>
    public List<CombatResultDungeonsItem> DungeonRewards;
    /// <summary>
    /// Delay in seconds between the start of ShowRewards and the voice line and first reward fade.
    /// </summary>
    public float EntryAnimationSecs = 0.5f;
	/// <summary>
	/// Base width of RewardsBar; UpdateRewardsBarSize adds the two offsets below as the merged
	/// reward count grows.
	/// </summary>
	public int InitialRewardBarWidth = 290;
	public int FirstRewardBarWidthOffset = 80;
	public int RewardBarWidthOffset = 120;

    /// <summary>
    /// Rewards keyed by name, so repeated names merge into one grid cell with a summed quantity.
    /// </summary>
    private Dictionary<string, ItemInfo> rewardsInfo = new Dictionary<string, ItemInfo>();
	/// <summary>
	/// Lower-case type names; AddReward lowercases each incoming type before matching, so "Egg" and
	/// "egg" both pass.
	/// </summary>
	private List<string> allowedRewardTypes = new List<string> { "stat", "resource", "spawnable", "egg", "shogunequipment" };

    /// <summary>
    /// These flags are read by Init, so they must be set before the popup initializes.
    /// </summary>
    [HideInInspector]
    public bool Dungeon;
    [HideInInspector]
    public bool LastDungeonFloor;
    [HideInInspector]
    public bool Multiplayer;
    [HideInInspector]
    public int MultiplayerLossPoints;
    [HideInInspector]
    public int MultiplayerWinPoints;
    [HideInInspector]
    public bool Won;
    /// <summary>
    /// When this is non-null at Init, ConfigWatchVideo shows the ad and continue buttons instead of
    /// the single continue button.
    /// </summary>
    [HideInInspector]
    public Action OnWatchVideo;

    private SoundManager soundManager;
    private InterpretSoundEvent interpretSoundEvent;
    private ViewSettings viewSettings;
    private List<CombatResultItem> rewards;
    /// <summary>
    /// Keeps Close from running twice when several buttons or escape fire.
    /// </summary>
    private bool closing = false;
    private Sound musicFX;
    /// <summary>
    /// False while rewards are still appearing; ContinuePressed and OnRewardingAds close only once
    /// it is true.
    /// </summary>
    private bool showRewardCompleted = false;
    
    public CombatResultPopup()
        : base()
    {
        // With background click and the close button off, only Continue, the ad button or escape
        // can leave the popup.
        HidesHUDEnabled = true;
        BlockScreen = true;
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = false;
    }

	protected override void Init()
	{
		base.Init();

		soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
		interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
		viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();

		rewards = new List<CombatResultItem>();

		// Dungeon takes precedence over Multiplayer when both are set. For example, Dungeon with
		// Won gives "Combat.DungeonVictory", and a loss with neither flag gives "Combat.Defeat".
		var mode = (Dungeon ? "Dungeon" : (Multiplayer ? "Arena" : string.Empty));
		SetReplaceValue("result", "Combat." + mode + (Won ? "Victory" : "Defeat"));
		SetReplaceValue("points", (Won ? MultiplayerWinPoints : MultiplayerLossPoints));

		RefreshLocalization();

		ConfigWatchVideo();
		SetSkinsInfo();

		showRewardCompleted = false;

		// Music
		musicFX = interpretSoundEvent.NotifyEvent("Fx", "Combat." + (Won ? "Victory" : "Lose"));
        soundManager.PlaySound("MagicImpact");
	}

	private void PlayVoice()
	{
		// Dungeon wins play "FloorCompleted". A dungeon loss falls through to the Multiplayer
		// check, so with Multiplayer false it plays "Defeat".
		soundManager.PlaySound((Dungeon && Won) ?  "FloorCompleted" : (Multiplayer ? (Won ? "YouWin" : "YouLose") : (Won ? "Victory" : "Defeat")));
    }

    private void ConfigWatchVideo()
    {
        // The three buttons are looked up by path under this popup, so this depends on those names
        // staying the same in the prefab.
        bool rewardingAdsShow = OnWatchVideo != null;
		GameObject btnAd = UnityUtils.GetGameObjectByName(gameObject, "BtnsCont/btnAd");
        GameObject btnContinue = UnityUtils.GetGameObjectByName(gameObject, "BtnsCont/btnContinue");
        GameObject btnSingleContinue = UnityUtils.GetGameObjectByName(gameObject, "BtnsCont/btnSingleContinue");

		btnAd.SetActive(rewardingAdsShow);
		btnContinue.SetActive(rewardingAdsShow);
        btnSingleContinue.SetActive(!rewardingAdsShow);
    }

    public void OnRewardingAds()
    {
        // The first press while rewards are still appearing only skips the animation; a later
        // press runs the video callback and closes.
        if (showRewardCompleted)
        {
            if (!closing)
            {
                // Set before Close so a repeated press, or one after Continue, neither closes twice
                // nor runs OnWatchVideo again.
                OnWatchVideo();
                closing = true;
                Close();
            }
        }
        else
        {
            AccelerateRewardsShow();
        }
    }

    public void AddRewards(List<ItemInfo> newRewards)
    {
        foreach (var reward in newRewards)
        {
            AddReward(reward);
        }
    }

    /// <summary>
    /// Filters and merges one reward. The first ItemInfo seen for a name is stored as is, and later
    /// ones add their quantity to it, so that first object's quantity changes. Two "gold" rewards
    /// of 10 and 5 leave one entry of 15. Rewards must be added before AfterShow, which builds the
    /// grid once.
    /// </summary>
    public void AddReward(ItemInfo reward)
    {
        // only stats and items
        if (allowedRewardTypes.Contains(reward.type.ToLower()))
        {
            if (rewardsInfo.ContainsKey(reward.name))
            {
                rewardsInfo[reward.name].quantity += reward.quantity;
            }
            else
            {
                rewardsInfo[reward.name] = reward;
            }
        }
    }

    public void AddMissionRewards(List<ItemInfo> rewards)
    {
        // In a dungeon, rewards map onto DungeonRewards slots by index, up to the shorter of the
        // two lists. Elsewhere only rewards whose trade value is a StockTradeValue are shown, each
        // through the single mission holder.
        if (Dungeon)
        {
            if (DungeonRewards != null && DungeonRewards.Count > 0)
            {
                for (var i = 0; i < rewards.Count && i < DungeonRewards.Count; i++)
                {
                    DungeonRewards[i].SetInfo(rewards[i]);
                }
            }
        }
        else
        {
            foreach (var reward in rewards)
            {
                if (reward.tradeValue is StockTradeValue)
                {
                    // Each call rewrites the same holder, so when several rewards qualify, the
                    // last one is what is displayed.
                    AddMissionReward(reward);
                }
            }
        }
    }
    private void AddMissionReward(ItemInfo reward)
    {
        MissionRewardHolder.SetActive(true);

        var uiSprite = UnityUtils.GetComponentByName<UISprite>(MissionRewardHolder, "icon");

        // If the holder's current atlas lacks the icon, the atlas named by the reward is looked up
        // and swapped in before the sprite name is set.
        var sprite = uiSprite.atlas.GetSprite(reward.iconName);
        if (sprite == null)
        {
            uiSprite.atlas = NGUIUtils.FindAtlas(reward.atlasName);
        }
        uiSprite.spriteName = reward.iconName;

        SetReplaceValue("missionRewardQuantity", reward.quantity);
        SetReplaceValue("missionRewardName", reward.name);
        RefreshLocalization();
    }

    protected void SetSkinsInfo()
    {
		// The resolver component exists only for this call and is destroyed right after. It tints
		// the popup red on a loss and blue on a win.
		var resolver = gameObject.AddComponent<Calnorex.Game.View.Skin.SkinComponentResolver>();

		resolver.Resolve(!Won ? Calnorex.Game.View.Skin.ColorName.Red : Calnorex.Game.View.Skin.ColorName.Blue, gameObject);

		Destroy(resolver);
    }

    /// <summary>
    /// Runs from AfterShow after FillGrid, so rewards is already populated when the holders and the
    /// bar are set up.
    /// </summary>
    IEnumerator ShowRewards()
    {
        // Initialization
        showRewardCompleted = false;
        PVPLossHolder.SetActive(Multiplayer && !Won);
        PVPWinHolder.SetActive(Multiplayer && Won);
        RewardsHolder.SetActive(rewards.Count > 0);

        UpdateRewardsBarSize();

		yield return new WaitForSeconds(EntryAnimationSecs);

		PlayVoice();

        foreach (var rewardItem in rewards)
        {
            rewardItem.FadeIn();

            // Waits frame by frame until the current item finishes fading, so items appear
            // strictly one after another.
            while (rewardItem.Fading)
            {
                yield return null;
            }
        }

        showRewardCompleted = true;
    }

    private void UpdateRewardsBarSize()
    {
        // Width grows with the merged reward count. With the defaults, 0 or 1 reward gives 290, 2
        // rewards give 290 + 80 = 370, and 3 rewards give 370 + 120 = 490.
        RewardsBar.width =
            InitialRewardBarWidth +
            (rewardsInfo.Count <= 1 ? 0 : FirstRewardBarWidthOffset +
            (rewardsInfo.Count <= 2 ? 0 : RewardBarWidthOffset * (rewardsInfo.Count - 2)));
    }

    private void AccelerateRewardsShow()
    {
        // Stops ShowRewards and any other coroutine on this component. If this happens during the
        // entry wait, PlayVoice is never reached.
        StopAllCoroutines();
        foreach (var rewardItem in rewards)
        {
            // Jumps each item straight to its shown state instead of fading it.
            rewardItem.GoToOn();
        }
        showRewardCompleted = true;
    }

    private void FillGrid()
    {
        foreach (var rewardInfo in rewardsInfo.Values)
        {
            AddResultItem(rewardInfo);
        }

        RewardsGrid.Reposition();
    }

    private void AddResultItem(ItemInfo rewardInfo)
    {
        AddResultItem(rewardInfo.name, rewardInfo.iconName, rewardInfo.atlasName, rewardInfo.quantity);
    }

    private void AddResultItem(string name, string iconName, string atlasName, int quantity)
    {
        var replaces = new Dictionary<string, string>();
        // Icon names may contain a teamId placeholder, which is always resolved here with
        // Team.Blue.
        replaces.Add("teamId", Team.Blue.ToString());

        CombatResultItem combatResultItem = null;
        var globalItemGo = UnityUtils.LoadPrefab("Popups/Combat/CombatResultItem");
        // When the prefab cannot be loaded, the reward is skipped and nothing is added to rewards.
        if (globalItemGo != null)
        {
            combatResultItem = globalItemGo.GetComponent<CombatResultItem>();
            combatResultItem.SetInfo(NameResolver.Resolve(iconName, replaces), atlasName, quantity);
        }

        if (combatResultItem != null)
        {
            UnityUtils.AttachToParent(combatResultItem.transform, RewardsGrid.transform);
            rewards.Add(combatResultItem);
        }
    }

    protected override void AfterShow()
    {
        FillGrid();
        StartCoroutine(ShowRewards());
    }

    /// <summary>
    /// Decides whether to offer the double-reward video. The checks run in order, and each one logs
    /// its reason and returns false on failure. They cover an unfinished initial tutorial, a
    /// multiplayer or dungeon mission, a won fight whose terrain has a VictoryTask, a disabled
    /// switch, no merged rewards, a failed random roll, and the item facade refusing ad
    /// acceleration. Rewards must be added before this is called.
    /// </summary>
    public bool CanShowVideo(CombatManager combatManager, bool userWon, CombatResult combatResult)
    {
        //------------
        // Checkings
        //------------
        if (!Context.Instance.GetObject<Calnorex.Commons.Facades.Tutorials.TutorialFacade>().InitialTutorialCompleted())
        {
            log.Info("DoubleReward, not available on initial tutorial.");
            return false;
        }

        if (combatManager.MissionData.Multiplayer || combatManager.MissionData.IsDungeon)
        {
            log.Info("DoubleReward, not available for multiplayer or dungeon combats.");
            return false;
        }

        if (userWon && !string.IsNullOrEmpty(combatManager.Terrain.VictoryTask))
        {
            log.Info("DoubleReward, not available when winning a combat with VictoryTask defined.");
            return false;
        }

        if (!Context.Instance.GetObject<Calnorex.Commons.Services.Switches.SwitchService>("switchService").IsEnabled("rewardingAds.doubleReward"))
        {
            log.Info("DoubleReward, switch 'rewardingAds.doubleReward' disabled.");
            return false;
        }

        // At least we need one reward to duplicate
        if (rewardsInfo.Keys.Count <= 0)
        {
            log.Info("DoubleReward, no rewards to duplicate.");
            return false;
        }

        // Cheking for random
        bool doubleRewardHitted = false;
        // Only WON and LOST_BY_ELIMINATION roll the chance; any other result leaves the flag false
        // and returns false.
        if (combatResult == CombatResult.WON)
        {
            doubleRewardHitted = RandomUtils.Default.FlipACoin(ProfileSettings.doubleRewardWinProbability);
        }
        else if (combatResult == CombatResult.LOST_BY_ELIMINATION)
        {
            doubleRewardHitted = RandomUtils.Default.FlipACoin(ProfileSettings.doubleRewardLoseProbability);
        }

        if (!doubleRewardHitted)
        {
            log.Info("DoubleReward skipped by chance.");
            return false;
        }

        if (!Context.Instance.GetObject<GameItemFacade>("itemFacade").IsAccelerableByAds(combatManager.MissionData.MissionId.Value))
        {
            log.Info("DoubleReward skipped because is inactive.");
            return false;
        }

        return true;


    }

    public override void OnEscapePressed()
    {
        // Escape behaves exactly like Continue, including the two stages of skipping and then
        // closing.
        ContinuePressed();
    }

    protected override void HandleOnBackgroundClick()
    {
        // DONT CALL TO BASE
    }

    public void ContinuePressed()
    {
        if (showRewardCompleted)
        {
            if (!closing)
            {
                closing = true;
                Close();
            }
        }
        else
        {
            AccelerateRewardsShow();
        }
    }

    protected override void BeforeClose()
    {
        base.BeforeClose();
        // Stops the result music started in Init so that it ends with the popup.
        if (musicFX != null)
        {
            musicFX.Stop();
            musicFX = null;
        }
    }
}
