/*
 * Holds the view data for the dungeon selector. DungeonItemInfo works out one continent's lock
 * state and, when it is open and not completed, its completion reward and reward kind;
 * DungeonLevelItemInfo does the lock check for one mission on a given floor.
 * DungeonLevelRewardItemInfo wraps a possible level reward with its chance and ranks rewards
 * against each other by category. Lock checks are skipped when the dungeons facade says to ignore
 * locks.
 */
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Facades.Items;
using Calnorex.Game.Facades.Dungeons;
using Calnorex.Commons.Facades.Locks;
using System.Collections.Generic;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;

public class DungeonItemInfo {

    /// <summary>
    /// If locks are ignored or the visibility lock passes, both flags stay false and the dungeon is
    /// unlocked. If the lock fails, a null result for available days marks it coming soon; anything
    /// else marks it day-locked.
    /// </summary>
    public DungeonItemInfo(ContinentDefinition continentDef) {
        ContinentDef = continentDef;
        LevelInfos = new List<DungeonLevelItemInfo>();
        var dungeonsFacade = Context.Instance.GetObject<DungeonsFacade>("dungeonsFacade");
        if (!dungeonsFacade.IgnoreLocks) {
            var lockFacade = Context.Instance.GetObject<LockFacade>("lockFacade");
            var visibilityLocked = !lockFacade.CheckLock(ContinentDef.VisibilityLock);

            if (visibilityLocked) {
                if (dungeonsFacade.GetAvailableDays(ContinentDef.Code) == null) {
                    ComingSoonLocked = true;
                    DayLocked = false;
                } else {
                    DayLocked = true;
                    ComingSoonLocked = false;
                }
            }
        }
        // Reward fields are filled only for unlocked, uncompleted dungeons; otherwise
        // CompletionReward stays null and RewardCode 0, so readers must check Unlocked and
        // RewardObtained first.
        if (Unlocked) {
            RewardObtained = dungeonsFacade.IsDungeonCompleted(ContinentDef.Code);
            if (!RewardObtained) {
                CompletionReward = dungeonsFacade.GetCompletionReward(ContinentDef.Code);

                // An item reward gives its item code, an unlock reward its lock id; other reward
                // kinds leave RewardCode at 0.
                if (CompletionReward is ItemTradeValueInfo) {
                    RewardCode = (CompletionReward as ItemTradeValueInfo).code;
                } else if (CompletionReward is UnlockTradeValueInfo) {
                    RewardCode = (CompletionReward as UnlockTradeValueInfo).lockId;
                }

                var itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
                // Units, spells and equipment count as "Unlock"; every other code counts as
                // "Stock".
                if (itemFacade.IsUnit(RewardCode) ||
                    itemFacade.IsSpell(RewardCode) ||
                    itemFacade.IsEquipment(RewardCode)) {

                    RewardType = "Unlock";
                } else {
                    RewardType = "Stock";
                }
            }
        }
    }

    public ContinentDefinition ContinentDef { get; private set; }
    public List<DungeonLevelItemInfo> LevelInfos { get; private set; }

    /// <summary>
    /// Derived from the two flags, so it can never disagree with them.
    /// </summary>
    public bool Unlocked { get { return !ComingSoonLocked && !DayLocked; } }
    public bool DayLocked { get; private set; }
    public bool ComingSoonLocked { get; private set; }

    public ItemInfo CompletionReward { get; private set; }
    public int RewardCode { get; private set; }
    public string RewardType { get; private set; }
    public bool RewardObtained { get; private set; }

    public void AddLevelInfo(DungeonLevelItemInfo levelItemInfo) {
        LevelInfos.Add(levelItemInfo);
    }
}

public class DungeonLevelItemInfo {
    public DungeonLevelItemInfo(MissionDefinition missionDef, int floor) {
        MissionDef = missionDef;
        Floor = floor;

        var dungeonsFacade = Context.Instance.GetObject<DungeonsFacade>("dungeonsFacade");
        if (!dungeonsFacade.IgnoreLocks) {
            var lockFacade = Context.Instance.GetObject<LockFacade>("lockFacade");
            // Stays false when locks are ignored.
            Locked = !lockFacade.CheckLock(MissionDef.VisibilityLock);
        }
    }

    public MissionDefinition MissionDef { get; private set; }
    public int Floor { get; private set; }

    public bool Locked { get; private set; }
}

public class DungeonLevelRewardItemInfo {

    public DungeonLevelRewardItemInfo(ItemInfo itemInfo, float rewardChance) {
        ItemInfo = itemInfo;
        RewardChance = rewardChance;
    }

    public ItemInfo ItemInfo { get; private set; }
    public float RewardChance { get; set; }

    public bool Locked { get; private set; }

    /// <summary>
    /// Only stock items can carry tags: the definition is looked up by item code and checked for an
    /// ITaggable capability; anything else answers false.
    /// </summary>
    private bool HasTag(string tag) {
        if (IsStockItem) {
            var itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
            var itemDef = itemFacade.GetItemDefinition(StockItemInfo.code);

            if (itemDef.HasCapability<Calnorex.Commons.Models.Capabilities.Items.ITaggable>()) {
                return itemDef.GetCapability<Calnorex.Commons.Models.Capabilities.Items.ITaggable>().HasTag(tag);
            }
        }
        return false;
    }

    #region Chance
    public bool IsRune { get { return ItemInfo is RuneTradeValueInfo; } }
    public bool ShowRuneIcon { get; set; }
    public RuneTradeValueInfo RuneItemInfo { get { return ItemInfo as RuneTradeValueInfo; } }
    /// <summary>
    /// A stat reward whose stat name is "coin", compared case-insensitively.
    /// </summary>
    public bool IsGem { get { return ItemInfo is StatTradeValueInfo && (ItemInfo as StatTradeValueInfo).stat.Name.ToLower() == "coin"; } }

    public bool IsStockItem { get { return ItemInfo is ItemTradeValueInfo; } }
    public ItemTradeValueInfo StockItemInfo { get { return ItemInfo as ItemTradeValueInfo; } }
    public bool IsMagatama { get { return IsStockItem && StockItemInfo.code == GameStockFacade.MagatamaCode; } }
    /// <summary>
    /// Codes 5110 through 5114, both ends included.
    /// </summary>
    public bool IsDragonEgg { get { return IsStockItem && StockItemInfo.code >= 5110 && StockItemInfo.code <= 5114; } }
    public bool IsSpell { get { return IsStockItem && HasTag("spell"); } }
    public bool IsHeroEquipment { get { return IsStockItem && HasTag("heroEquipment"); } }

    /// <summary>
    /// Ranks by category, first match wins: rune, gem, magatama, dragon egg, spell, hero equipment,
    /// then anything else. The same instance or a null target counts as worse. Within one category
    /// this item wins, except for two runes, where a target with lower rarity Priority wins: this
    /// at 2 against a target at 1 returns false, and equal priorities return true. Two
    /// uncategorized items return false.
    /// </summary>
    public bool IsBetterThan(DungeonLevelRewardItemInfo target) {
        if (this == target || target == null) {
            return true;
        }

        if (IsRune) {
            if (target.IsRune) {
                if (target.RuneItemInfo.Rarity.Priority < RuneItemInfo.Rarity.Priority) {
                    return false;
                }
            }
            return true;
        }
        if (target.IsRune) {
            return false;
        }

        if (IsGem) {
            return true;
        }
        if (target.IsGem) {
            return false;
        }

        if (IsMagatama) {
            return true;
        }
        if (target.IsMagatama) {
            return false;
        }

        if (IsDragonEgg) {
            return true;
        }
        if (target.IsDragonEgg) {
            return false;
        }

        if (IsSpell) {
            return true;
        }
        if (target.IsSpell) {
            return false;
        }

        if (IsHeroEquipment) {
            return true;
        }
        if (target.IsHeroEquipment) {
            return false;
        }

        return false;
    }
    #endregion
}
