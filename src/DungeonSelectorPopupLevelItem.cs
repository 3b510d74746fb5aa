/*
 * Builds one level row of the dungeon selector popup. Create takes the component from the loaded
 * prefab and stores the owning popup and the level info, which Init then reads. Init resolves the
 * dungeons, map and combat facades from the context. It then shows either the fight button with
 * its cost or the locked state, starts filling the rewards grid over later frames, and fills the
 * localized texts. Selecting the row tries to set up the mission through the combat facade and, on
 * success, hands the enemy army to the popup to start the level.
 */
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Dungeons;
using System.Collections.Generic;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Maps;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Results;
using Calnorex.Commons.Facades.Items;

public class DungeonSelectorPopupLevelItem : Actor
{
    public GameObject FightBtnHolder;
    public UISprite FightCostIcon;
    public GameObject FightCostHolder;
    public UIGrid RewardsGrid;
    public GameObject LockedHolder;
    public LocaleFiller LocaleFiller;

    private DungeonSelectorPopup popup;
    private DungeonsFacade dungeonsFacade;
    private MapFacade mapFacade;
    private CombatFacade combatFacade;
    /// <summary>
    /// Holds the first combat cost of the mission, or null when none is defined. It keeps its last
    /// value when the level is locked. UpdateLocalization reads it to decide whether fightCost is
    /// filled.
    /// </summary>
    ItemInfo cost;

    private List<DungeonSelectorPopupLevelRewardItem> rewardItems;

    public override bool RequiresContext { get { return false; } }

    public static DungeonSelectorPopupLevelItem Create(DungeonSelectorPopup popup, DungeonLevelItemInfo itemInfo)
    {
        var prefab = UnityUtils.LoadPrefab("Popups/Dungeon/" + "DungeonSelectorLevelItem");
        var result = prefab.GetComponent<DungeonSelectorPopupLevelItem>();
        result.popup = popup;
        result.ItemInfo = itemInfo;
        return result;
    }

    public DungeonLevelItemInfo ItemInfo { get; private set; }

    protected override void Init()
    {
        base.Init();

        dungeonsFacade = Context.Instance.GetObject<DungeonsFacade>("dungeonsFacade");
        mapFacade = Context.Instance.GetObject<MapFacade>("mapFacade");
        combatFacade = Context.Instance.GetObject<CombatFacade>("combatFacade");
        // UpdateState must run first because it sets cost, which UpdateLocalization reads.
        UpdateState();
        UpdateLocalization();
    }

    private void UpdateState()
    {
        FightBtnHolder.SetActive(!ItemInfo.Locked);
        LockedHolder.SetActive(ItemInfo.Locked);

        if (!ItemInfo.Locked)
        {
            // Only the first cost info is shown; any further entries are ignored.
            var costInfos = mapFacade.GetCombatCostInfos(ItemInfo.MissionDef.Code, new BasicOperationContext());
            // Reset so a cost from an earlier call does not survive when the mission now has no
            // cost.
            cost = null;
            if (costInfos != null && costInfos.Count > 0)
            {
                cost = costInfos[0];
                NGUIUtils.ChangeSprite(FightCostIcon, cost.atlasName, cost.iconName);
            }

            FightCostHolder.SetActive(cost != null);
        }
        
        // The rewards grid fills asynchronously, so rewards may appear some frames after Init
        // returns.
        StartCoroutine(FillRewardsGrid());
    }

    private IEnumerator FillRewardsGrid()
    {
        // Items from an earlier fill are asked to remove themselves before the list is replaced,
        // so none are lost track of.
        RemoveRewards();

        rewardItems = new List<DungeonSelectorPopupLevelRewardItem>();
        //Wait for old rewards to destroy
        yield return new WaitForEndOfFrame();

        NGUIUtils.ClearGrid(RewardsGrid);

        var rewardInfos = dungeonsFacade.GetBestRewards(ItemInfo.MissionDef.Code);
        foreach (var rewardInfo in rewardInfos)
        {
            var rewardItem = DungeonSelectorPopupLevelRewardItem.Create(this, rewardInfo);
            UnityUtils.AttachToParent(rewardItem.transform, RewardsGrid.transform);
            // Items are added one at a time. Each one is waited on until Initialized, then the
            // grid is repositioned, so the layout includes every item already added.
            while(!rewardItem.Initialized)
            {
                yield return null;
            }
            RewardsGrid.Reposition();
        }
    }

    private void UpdateLocalization()
    {
        var replace = new Dictionary<string, object>();
        replace.Add("floor", ItemInfo.Floor);
        if (cost != null)
        {
            replace.Add("fightCost", cost.quantity);
        }

        LocaleFiller.Refresh(replace);
    }

    /// <summary>
    /// Runs on selection with no flags. ExecuteCombat also hands this method, together with
    /// missionCode and OperationFlag.PayBribe, to the postponement delegate it passes to
    /// TrySetUpMission.
    /// </summary>
    private void SetupMission(int missionCode, params OperationFlag[] flags)
    {
        SetUpMissionResult result = ExecuteCombat(missionCode, flags);
        if (result.Success)
        {
            popup.StartLevelMission(new MissionData(ItemInfo.MissionDef, result.EnemyArmy, false));
        }
        else
        {
            Debug.Log("can't excecute combat");
        }
    }

    private SetUpMissionResult ExecuteCombat(int missionCode, params OperationFlag[] flags)
    {
        var setupMissionPostponementCommandDelegate = new SetupMissionPostponementCommandDelegate(
            new SetupMissionPostponementCommandDelegate.Delegation(SetupMission), missionCode, OperationFlag.PayBribe);
        return combatFacade.TrySetUpMission(missionCode, setupMissionPostponementCommandDelegate, flags);
    }

    public void OnSelected()
    {
        SetupMission(ItemInfo.MissionDef.Code);
    }

    private void RemoveRewards()
    {
        if (rewardItems != null)
        {
            foreach (var item in rewardItems)
            {
                item.Remove();
            }
        }
    }

    /// <summary>
    /// Coroutines are stopped before removing rewards so FillRewardsGrid cannot add new items after
    /// the cleanup.
    /// </summary>
    protected override void Removing()
    {
        base.Removing();
        StopAllCoroutines();
        RemoveRewards();
    }
}
