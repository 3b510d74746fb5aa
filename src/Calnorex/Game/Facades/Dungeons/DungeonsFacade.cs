/*
 * Gates the dungeons feature and builds reward summaries for its missions. Unlock state comes from
 * a switch, a tutorial counter or the name of the running tutorial. Enter turns that state into
 * either the dungeon selector popup or a locked-features popup showing required versus owned
 * territories, with the requirement read from the tutorial's lock. Reward lookups go from map
 * settings (continent, main territory, main mission) to the mission's stateful item and the
 * "conquer" action of its "Enemy" state. GetBestRewards walks that action's reward, folds
 * probability ranges into entries merged by stat name, rune rarity or item tag and code, and keeps
 * one best entry per reward value.
 */
namespace Calnorex.Game.Facades.Dungeons
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Calnorex.Commons.Contexts;
    using Calnorex.Commons.Facades;
    using Calnorex.Commons.Facades.Counters;
    using Calnorex.Commons.Facades.Items;
    using Calnorex.Commons.Facades.Tutorials;
    using Calnorex.Commons.Models.Capabilities.Items;
    using Calnorex.Commons.Models.Capabilities.States;
    using Calnorex.Commons.Models.Items;
    using Calnorex.Commons.Models.Items.Definitions;
    using Calnorex.Commons.Models.Locks;
    using Calnorex.Commons.Models.Locks.Conditions;
    using Calnorex.Commons.Models.States.Definitions;
    using Calnorex.Commons.Models.Trades;
    using Calnorex.Commons.Models.Tutorials.Definitions;
    using Calnorex.Commons.Models.Views.Definitions;
    using Calnorex.Commons.Popups;
    using Calnorex.Commons.Services.Grids;
    using Calnorex.Commons.Services.Stocks;
    using Calnorex.Commons.Services.Switches;
    using Calnorex.Commons.Services.Trades;
    using Calnorex.Commons.Settings.Parsers;
    using Calnorex.Commons.Settings;
    using Calnorex.Game.Facades.Items;
    using Calnorex.Game.Facades.Maps;
    using Calnorex.Game.Models.Maps.Definitions;
    using Calnorex.Game.Popups;
    using Calnorex.Game.Service.Grid;
    using Calnorex.Game.Settings.Maps;

    public class DungeonsFacade : BaseFacade
    {
        /// <summary>
        /// Counter id read by IsTutorialDone; any value above zero counts as the tutorial being
        /// finished.
        /// </summary>
        public const int TutorialCounter = 33;

        /// <summary>
        /// Tutorial whose definition holds the lock that GetUnlockRequiredTerritories reads.
        /// </summary>
        public const string TutorialName = "ShowDungeonsTown";

        private SwitchService SwitchService { get; set; }

        private ITradeService TradeService { get; set; }

        private PopupManager PopupManager { get; set; }

        private MapFacade MapFacade { get; set; }

        private GameItemFacade ItemFacade { get; set; }

        private TutorialFacade TutorialFacade { get; set; }

        private CounterFacade CounterFacade { get; set; }

        public bool IgnoreLocks
        {
            get { return this.SwitchService.IsEnabled("combat.ignoreLocks"); }
        }

        public bool IsTutorialDone()
        {
            return this.CounterFacade.GetValue(TutorialCounter) > 0;
        }

        /// <summary>
        /// Any one of three conditions unlocks: the bypass switch, the finished-tutorial counter,
        /// or a current tutorial whose name begins with "ShowDungeons". The feature is therefore
        /// already open while that tutorial itself, for example "ShowDungeonsTown", is running.
        /// </summary>
        public bool IsUnlocked()
        {
            return this.SwitchService.IsEnabled("game.ignoreDungeonsLocks")
                || this.IsTutorialDone()
                || this.TutorialFacade.GetCurrentTutorialName().StartsWith("ShowDungeons");
        }

        public int GetUnlockRequiredTerritories()
        {
            return this.GetRequiredTerritoriesFromLock(this.GetTutorialLock());
        }

        /// <summary>
        /// Returns the Quantity of the first function condition whose variable begins with
        /// "GC:CONQUERED_TERRITORIES". A null lock or no such condition gives 0, which the locked
        /// popup then shows as the total.
        /// </summary>
        private int GetRequiredTerritoriesFromLock(Lock lockObject)
        {
            if (lockObject != null)
            {
                IEnumerable<FunctionUnlockCondition> unlockConditions = lockObject.GetUnlockConditions<FunctionUnlockCondition>();
                foreach (FunctionUnlockCondition unlockCondition in unlockConditions)
                {
                    if (unlockCondition.Function.Var.StartsWith("GC:CONQUERED_TERRITORIES"))
                    {
                        return unlockCondition.Quantity;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Looks up the definition by TutorialName in the settings singleton; the lock it returns
        /// may be null, and GetRequiredTerritoriesFromLock handles that.
        /// </summary>
        private Lock GetTutorialLock()
        {
            TutorialSettings settings = SettingsModel.Instance.GetSettings<TutorialSettings>();
            TutorialDefinition def = settings.GetTutorialDefinition(TutorialName);

            return def.Lock;
        }

        /// <summary>
        /// Shows a popup either way: returns true after showing the dungeon selector, or false
        /// after showing the locked-features popup.
        /// </summary>
        public bool Enter()
        {
            if (this.IsUnlocked())
            {
                DungeonSelectorPopup dungeonSelector = this.PopupManager.Create<DungeonSelectorPopup>("Dungeon/DungeonSelectorPopup");
                this.PopupManager.Show(dungeonSelector);
                return true;
            }
            else
            {
                LockedFeaturesPopup lockedFeaturesPopup = this.PopupManager.Create<LockedFeaturesPopup>("lockedFeaturesPopup");
                lockedFeaturesPopup.Features = "Dungeons";

                // The popup's "Total" and "Current" placeholders get the required and owned
                // territory counts, for example Total 12 and Current 7 for a player who still
                // needs five more.
                int totalTerritories = MapFacade.GetOwnedTerritoriesCount();
                lockedFeaturesPopup.SetReplaceValue("Total", this.GetUnlockRequiredTerritories());
                lockedFeaturesPopup.SetReplaceValue("Current", totalTerritories);

                this.PopupManager.Show(lockedFeaturesPopup);
                return false;
            }
        }

        /// <summary>
        /// Always false, so no dungeon alert is ever raised from here.
        /// </summary>
        public bool AlertEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// dungeonCode is used as a continent code; the dungeon's main mission is the main mission
        /// of that continent's main territory.
        /// </summary>
        private MissionDefinition GetMainMission(int dungeonCode)
        {
            MapSettings mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();
            ContinentDefinition continent = mapSettings.GetContinent(dungeonCode);
            TerritoryDefinition territoryDef = continent.MainTerritory;

            return territoryDef.MainMission;
        }

        /// <summary>
        /// A dungeon counts as completed once the map reports its main mission as owned.
        /// </summary>
        public bool IsDungeonCompleted(int dungeonCode)
        {
            MissionDefinition mainMission = GetMainMission(dungeonCode);

            return MapFacade.IsMissionOwned(mainMission.Code);
        }

        /// <summary>
        /// Reads the live item's last known state rather than its definition, so it yields a reward
        /// only while that state is "Enemy" and offers "conquer"; any other state gives null. Only
        /// the first of the "first-time" trade values is turned into item info, and an empty set
        /// passes null to GetRewardItemInfo.
        /// </summary>
        public ItemInfo GetMissionReward(int missionCode)
        {
            MapSettings mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();
            MissionDefinition mission = mapSettings.GetMission(missionCode);
            Item missionStatefulItem = ItemFacade.GetItem(mission.ItemId);

            IStateful stateful = missionStatefulItem.GetCapability<IStateful>();

            IStatefulStateDefinition states = stateful.LastKnownState;

            if (states.Name == "Enemy")
            {
                if (states.HasAction("conquer"))
                {
                    IStateActionDefinition action = states.GetAction("conquer");
                    IEnumerable<ITradeValue> rewards = this.TradeService.GetTradeValues<ITradeValue>(action.Reward, "first-time");
                    return this.ItemFacade.GetRewardItemInfo(rewards.FirstOrDefault(), null);
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike GetMissionReward, this takes the "Enemy" state from the item definition, so the
        /// answer does not depend on the mission's current state; the definition is looked up by
        /// the main mission's code.
        /// </summary>
        public ItemInfo GetCompletionReward(int dungeonCode)
        {
            MissionDefinition mainMission = GetMainMission(dungeonCode);
            ItemDefinition missionItemDef = this.ItemFacade.GetItemDefinition(mainMission.Code);
            IStatefulDefinition missionStatefulDef = missionItemDef.GetCapability<IStatefulDefinition>();

            IStatefulStateDefinition enemyStateDef = missionStatefulDef.GetState("Enemy");
            IStateActionDefinition conquerActionDef = enemyStateDef.GetAction("conquer");

            IEnumerable<ITradeValue> rewards = this.TradeService.GetTradeValues<ITradeValue>(conquerActionDef.Reward, "first-time");

            return this.ItemFacade.GetRewardItemInfo(rewards.FirstOrDefault(), null);
        }

        /// <summary>
        /// Returns the weekdays of the local-date condition on the continent's visibility lock. The
        /// result is null when there is no visibility lock or the lock has no such condition.
        /// </summary>
        public DayOfWeek[] GetAvailableDays(int dungeonCode)
        {
            MapSettings mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();
            ContinentDefinition continent = mapSettings.GetContinent(dungeonCode);

            if (continent.VisibilityLock != null)
            {
                LocalDateUnlockCondition cond = continent.VisibilityLock.GetUnlockCondition<LocalDateUnlockCondition>();
                if (cond != null)
                {
                    return cond.DaysOfWeek;
                }
            }

            return null;
        }

        /// <summary>
        /// Produces at most one entry per reward value. A multiple reward is split into its parts
        /// and each part is reduced to its best entry. Values that yield null, such as those with a
        /// Category, are left out, so the list can be empty.
        /// </summary>
        public List<DungeonLevelRewardItemInfo> GetBestRewards(int missionCode)
        {
            var rewardsItemInfo = new List<DungeonLevelRewardItemInfo>();

            ItemDefinition missionItemDef = this.ItemFacade.GetItemDefinition(missionCode);
            IStatefulDefinition missionStatefulDef = missionItemDef.GetCapability<IStatefulDefinition>();

            IStatefulStateDefinition enemyStateDef = missionStatefulDef.GetState("Enemy");
            IStateActionDefinition conquerActionDef = enemyStateDef.GetAction("conquer");

            if (conquerActionDef.Reward is MultipleTradeValue)
            {
                MultipleTradeValue multipleTV = (MultipleTradeValue)conquerActionDef.Reward;
                foreach (TradeValue tv in multipleTV.Values)
                {
                    DungeonLevelRewardItemInfo bestRewardInfo = this.GetBestRewardInfo(tv);
                    if (bestRewardInfo != null)
                    {
                        rewardsItemInfo.Add(bestRewardInfo);
                    }
                }
            }
            else
            {
                DungeonLevelRewardItemInfo bestRewardInfo = this.GetBestRewardInfo(conquerActionDef.Reward);
                if (bestRewardInfo != null)
                {
                    rewardsItemInfo.Add(bestRewardInfo);
                }
            }

            return rewardsItemInfo;
        }

        /// <summary>
        /// Only uncategorized values are considered; any value with a Category returns null. A
        /// probability value goes to the overload below, which is chosen because the argument's
        /// static type is ProbabilityTradeValue, so this method does not call itself. Any other
        /// value becomes a certain 100% reward with the rune icon shown.
        /// </summary>
        private DungeonLevelRewardItemInfo GetBestRewardInfo(ITradeValue rewardTV)
        {
            DungeonLevelRewardItemInfo bestRewardInfo = null;
            if (rewardTV.Category == null)
            {
                if (rewardTV is ProbabilityTradeValue)
                {
                    bestRewardInfo = this.GetBestRewardInfo(rewardTV as ProbabilityTradeValue);
                }
                else
                {
                    ItemInfo rewardInfo = this.ItemFacade.GetItemInfoFromTradeValue(rewardTV);
                    bestRewardInfo = new DungeonLevelRewardItemInfo(rewardInfo, 100f);
                    bestRewardInfo.ShowRuneIcon = true;
                }
            }

            return bestRewardInfo;
        }

        /// <summary>
        /// Folds all ranges into merged entries, each range adding its probability to the entry it
        /// joins. It then keeps whichever entry IsBetterThan prefers, starting from null. With no
        /// ranges, or none giving readable item info, the result is null.
        /// </summary>
        private DungeonLevelRewardItemInfo GetBestRewardInfo(ProbabilityTradeValue probabilityTV)
        {
            var rewards = new List<DungeonLevelRewardItemInfo>();
            foreach (var range in probabilityTV.Ranges)
            {
                ItemInfo rewardInfo = this.ItemFacade.GetItemInfoFromTradeValue(range.Value);
                if (rewardInfo != null)
                {
                    this.AddRewardItemInfo(rewards, rewardInfo, probabilityTV.GetProbability(range.Value));
                }
            }

            DungeonLevelRewardItemInfo rewardBest = null;
            foreach (DungeonLevelRewardItemInfo reward in rewards)
            {
                if (reward.IsBetterThan(rewardBest))
                {
                    rewardBest = reward;
                }
            }

            return rewardBest;
        }

        /// <summary>
        /// Dispatches on the info's runtime type; anything that is not a stat or a rune is handled
        /// as an item.
        /// </summary>
        private void AddRewardItemInfo(List<DungeonLevelRewardItemInfo> rewards, ItemInfo itemInfo, int probability)
        {
            if (itemInfo is StatTradeValueInfo)
            {
                this.AddStatRewardItemInfo(rewards, itemInfo as StatTradeValueInfo, probability);
            }
            else if (itemInfo is RuneTradeValueInfo)
            {
                this.AddRuneRewardItemInfo(rewards, itemInfo as RuneTradeValueInfo, probability);
            }
            else
            {
                // Item
                this.AddItemRewardItemInfo(rewards, itemInfo as ItemTradeValueInfo, probability);
            }
        }

        /// <summary>
        /// Merges into an existing entry with the same stat name, adding quantity and chance. For
        /// example, ranges giving 5 of a stat at 30 and 10 of the same stat at 20 end as one entry
        /// of 15 at 50. The existing entry's info object is changed in place.
        /// </summary>
        private void AddStatRewardItemInfo(List<DungeonLevelRewardItemInfo> rewards, StatTradeValueInfo rewardInfo, int probability)
        {
            foreach (DungeonLevelRewardItemInfo reward in rewards)
            {
                if (reward.ItemInfo is StatTradeValueInfo)
                {
                    var rewardStatInfo = reward.ItemInfo as StatTradeValueInfo;
                    if (rewardStatInfo.stat.Name == rewardInfo.stat.Name)
                    {
                        rewardStatInfo.quantity += rewardInfo.quantity;
                        reward.RewardChance += probability;
                        return;
                    }
                }
            }

            rewards.Add(new DungeonLevelRewardItemInfo(rewardInfo, probability));
        }

        /// <summary>
        /// Runes merge by rarity, not by code. Once two different rune codes share an entry, its
        /// rune icon is turned off, because the entry no longer stands for a single rune.
        /// </summary>
        private void AddRuneRewardItemInfo(List<DungeonLevelRewardItemInfo> rewards, RuneTradeValueInfo rewardInfo, int probability)
        {
            foreach (DungeonLevelRewardItemInfo reward in rewards)
            {
                if (reward.ItemInfo is RuneTradeValueInfo)
                {
                    var rewardRuneInfo = reward.ItemInfo as RuneTradeValueInfo;
                    if (rewardRuneInfo.Rarity == rewardInfo.Rarity)
                    {
                        rewardRuneInfo.quantity += rewardInfo.quantity;
                        reward.RewardChance += probability;
                        if (rewardRuneInfo.code != rewardInfo.code)
                        {
                            reward.ShowRuneIcon = false;
                        }

                        return;
                    }
                }
            }

            var dungeonLevelRewardItemInfo = new DungeonLevelRewardItemInfo(rewardInfo, probability);
            // A new rune entry starts with the icon shown; a later merge with a different code
            // clears it.
            dungeonLevelRewardItemInfo.ShowRuneIcon = true;
            rewards.Add(dungeonLevelRewardItemInfo);
        }

        /// <summary>
        /// An egg merges with any egg and a spell with any spell, switching to a generic icon when
        /// the codes differ: "dragonEggUnknown" for eggs, or "spellIcon" from the "combatHud" atlas
        /// for spells. Other items merge only when the codes are equal. The first matching entry
        /// wins, and the new item's view definition is fetched once, before the loop.
        /// </summary>
        private void AddItemRewardItemInfo(List<DungeonLevelRewardItemInfo> rewards, ItemTradeValueInfo rewardInfo, int probability)
        {
            ViewDefinition itemViewDef = this.ItemFacade.GetViewDefinition(rewardInfo.code);
            foreach (DungeonLevelRewardItemInfo reward in rewards)
            {
                if (reward.ItemInfo is ItemTradeValueInfo)
                {
                    ItemTradeValueInfo rewardItemInfo = reward.ItemInfo as ItemTradeValueInfo;
                    ViewDefinition rewardViewDef = this.ItemFacade.GetViewDefinition(rewardItemInfo.code);
                    // The tag checks run before the code check, so two identical eggs also merge
                    // here and keep the existing icon, since their codes match.
                    if (itemViewDef.HasTag("Egg") && rewardViewDef.HasTag("Egg"))
                    {
                        if (rewardItemInfo.code != rewardInfo.code)
                        {
                            rewardItemInfo.iconName = "dragonEggUnknown";
                        }

                        rewardItemInfo.quantity += rewardInfo.quantity;
                        reward.RewardChance += probability;
                        return;
                    }
                    else if (itemViewDef.HasTag("Spell") && rewardViewDef.HasTag("Spell"))
                    {
                        if (rewardItemInfo.code != rewardInfo.code)
                        {
                            rewardItemInfo.atlasName = "combatHud";
                            rewardItemInfo.iconName = "spellIcon";
                        }

                        rewardItemInfo.quantity += rewardInfo.quantity;
                        reward.RewardChance += probability;
                        return;
                    }
                    else if (rewardItemInfo.code == rewardInfo.code)
                    {
                        rewardItemInfo.quantity += rewardInfo.quantity;
                        reward.RewardChance += probability;
                        return;
                    }
                }
            }

            // No entry matched, so the value starts its own entry with its own probability.
            rewards.Add(new DungeonLevelRewardItemInfo(rewardInfo, probability));
        }
    }
}
