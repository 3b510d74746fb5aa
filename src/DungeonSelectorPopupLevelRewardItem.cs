/*
 * Builds one reward entry inside a dungeon level row. Create takes the component from the loaded
 * prefab and stores the level and reward info. Init passes the item to the reward view and shows
 * the rarity holder only for runes. It fills the drop chance into the localized texts, plus the
 * rarity name when the reward is a rune.
 */
using UnityEngine;
using Calnorex.Game.Facades.Dungeons;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Unity;

public class DungeonSelectorPopupLevelRewardItem : Actor
{
    public RewardViewController RewardView;
    public GameObject RarityHolder;
    public LocaleFiller LocaleFiller;

    private DungeonSelectorPopupLevelItem level;
    private DungeonLevelRewardItemInfo rewardInfo;

    public override bool RequiresContext { get { return false; } }

    public static DungeonSelectorPopupLevelRewardItem Create(DungeonSelectorPopupLevelItem level, DungeonLevelRewardItemInfo rewardInfo)
    {
        var prefab = UnityUtils.LoadPrefab("Popups/Dungeon/" + "DungeonSelectorLevelRewardItem");
        var result = prefab.GetComponent<DungeonSelectorPopupLevelRewardItem>();
        result.level = level;
        result.rewardInfo = rewardInfo;
        return result;
    }

    protected override void Init()
    {
        base.Init();
        UpdateState();
        UpdateLocalization();
    }

    private void UpdateState()
    {
        RewardView.SetInfo(rewardInfo.ItemInfo, rewardInfo.ShowRuneIcon);
        RarityHolder.SetActive(rewardInfo.IsRune);
    }

    private void UpdateLocalization()
    {
        var replace = new Dictionary<string, object>();
        replace.Add("dropChance", rewardInfo.RewardChance);
        // RuneItemInfo is read only when IsRune holds, so rarityType is left unset for other
        // rewards.
        if (rewardInfo.IsRune)
        {
            replace.Add("rarityType", rewardInfo.RuneItemInfo.Rarity.Name);
        }

        LocaleFiller.Refresh(replace);
    }
}
