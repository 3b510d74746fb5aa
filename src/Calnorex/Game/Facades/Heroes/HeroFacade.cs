/*
 * Gives hero screens and battle code one entry point for the player's hero. Level and XP figures
 * come from the HeroXp leveled stat in user stats. Hero equipment is the set of items tagged
 * heroEquipment, filtered by their tags and by the lock on their default buy method. Purchases are
 * checked and run through the command facade and service, and the hero is assembled as a Unit from
 * its level, equipped equipment and customization. The facade holds only its injected services, so
 * every query reads the current stats, stock and settings when it is called.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Settings.Stats;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Services.Heroes;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Contexts;

namespace Calnorex.Game.Facades.Heroes
{
    public class HeroFacade : BaseFacade
    {
        /// <summary>
        /// Items carrying this tag are left out of GetVisibleEquipmentItems; items with no Taggable
        /// capability at all count as visible.
        /// </summary>
        public const string HIDDEN_TAG        = "hidden";
        /// <summary>
        /// Items with this tag are reported by IsComingSoonLocked as locked unless the
        /// game.enableAllEquipment switch is on.
        /// </summary>
        public const string COMING_SOON_TAG   = "comingSoon";

        public const string BASE_ARMOR_TAG    = "baseHeroArmor";
        public const string BASE_HELMET_TAG   = "baseHeroHelmet";
        public const string BASE_WEAPON_TAG   = "baseHeroWeapon";
        public const string BASE_RING_TAG     = "baseHeroRing";
        public const string BASE_BRACER_TAG   = "baseHeroBracer";
        public const string BASE_NECKLACE_TAG = "baseHeroNecklace";

        /// <summary>
        /// Counter code read by IsTutorialDone; any value above zero counts as done.
        /// </summary>
        public const int TutorialCounter = 23;

        #region Inner Items

        /// <summary>
        /// Injected collaborators are the facade's only state, so results always reflect the
        /// current stats, stock and settings.
        /// </summary>
        private IHeroService        HeroService       { get; set; }
        private ILockService        LockService       { get; set; }
        private IStockService       StockService      { get; set; }
        private IUserStatsService   UserStatsService  { get; set; }
        private IGameCommandService CommandService    { get; set; }
        private GameItemFacade      ItemFacade        { get; set; }
        private GameCommandFacade   CommandFacade     { get; set; }
        private ITrackingService    TrackingService   { get; set; }
        private PopupManager        PopupManager      { get; set; }
        private CounterFacade       CounterFacade     { get; set; }
        private TutorialFacade      TutorialFacade    { get; set; }

        #endregion

        #region Hero Information

        public int GetHeroCode()
        {
            return HeroService.GetHeroCode();
        }

        public Item GetPedestal()
        {
            return HeroService.GetPedestal();
        }

        public bool IsHeroAwake()
        {
            return HeroService.IsHeroAwake();
        }

        public bool IsHeroReady()
        {
            return HeroService.IsHeroReady();
        }

        #endregion

        #region Experience

        public int GetCurrentLevel()
        {
            UserStats userStats = UserStatsService.GetStats();
            LeveledStat heroXpStat = userStats.GetStat<LeveledStat>(StatUnit.HeroXp);
            // The level is taken from the HeroXp stat's current level definition, not from a
            // separately stored number.
            LevelDefinition currentLevel = heroXpStat.GetLevel();
            return currentLevel.Num;
        }

        public int GetCurrentLevelXp()
        {
            UserStats userStats = UserStatsService.GetStats();
            LeveledStat heroXpStat = userStats.GetStat<LeveledStat>(StatUnit.HeroXp);
            LevelDefinition currentLevel = heroXpStat.GetLevel();
            // XP earned inside the current level: a total of 180 in a level that starts at 100
            // gives 80.
            return heroXpStat.Value - currentLevel.Required;
        }

        public int GetCurrentTotalXp()
        {
            UserStats userStats = UserStatsService.GetStats();
            LeveledStat heroXpStat = userStats.GetStat<LeveledStat>(StatUnit.HeroXp);
            return heroXpStat.Value;
        }

        public int GetNextLevelXp()
        {
            UserStats userStats = UserStatsService.GetStats();
            LeveledStat heroXpStat = userStats.GetStat<LeveledStat>(StatUnit.HeroXp);
            LevelDefinition currentLevel = heroXpStat.GetLevel();
            // Width of the current level in XP: if the next level requires 250 and the current one
            // 100, the result is 150, so the bar reads 80 of 150.
            return heroXpStat.GetRequiredValue(currentLevel.Num + 1) - currentLevel.Required;
        }

		/// <summary>Retorna a quantidade de xp que é necessária para avançar do dado level para o próximo</summary>
		public int GetNextLevelXpForLevel(int level)
		{
			UserStats userStats = UserStatsService.GetStats();
			LeveledStat heroXpStat = userStats.GetStat<LeveledStat>(StatUnit.HeroXp);

			// Same difference as GetNextLevelXp but for any level; only the stat's level table is
			// used, not the player's XP value.
			return heroXpStat.GetRequiredValue(level + 1) - heroXpStat.GetRequiredValue(level);
		}

        public bool HasNextLevel()
        {
            UserStats userStats = UserStatsService.GetStats();
            LeveledStat heroXpStat = userStats.GetStat<LeveledStat>(StatUnit.HeroXp);
            LevelDefinition currentLevel = heroXpStat.GetLevel();
            // Looks up the following level number in the stat definition; at the highest defined
            // level that lookup gives null and this returns false.
            return heroXpStat.LeveledStatDefinition.GetLevelByNum(currentLevel.Num + 1) != null;
        }

        public int GetLevelForXp(int xp)
        {
            // Reads the HeroXp definition from settings instead of user stats, so any XP amount,
            // not only the player's own, maps to a level number.
            StatSettings statSettings = SettingsModel.Instance.GetSettings<StatSettings>();
            LeveledStatDefinition xpDefinition = statSettings.GetDefinition<LeveledStatDefinition>(StatUnit.HeroXp);
            LevelDefinition level = xpDefinition.GetLevelByValue(xp);
            return level.Num;
        }
        #endregion

        #region Equipments

        public IEnumerable<int> GetEquippedItems()
        {
            return HeroService.GetEquippedItems();
        }

        public List<Equipment> GetEquippedEquipments()
        {
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            // Equipped codes are resolved to Equipment objects through unit settings; GetUserHero
            // and Enter build the hero unit from this list.
            return unitSettings.GetEquipments(GetEquippedItems());
        }

        public OperationResult SetEquippedItems(IEnumerable<int> codes)
        {
            // Equipment changes go through the command service while reads go through HeroService;
            // the caller checks Success on the returned result.
            return CommandService.SetHeroEquipments(codes);
        }

        /// <summary>
        /// Gives the item's buy method named default, the same name the purchase uses; items
        /// without IBuyable give null, which the unlock, level and cost queries treat as not
        /// buyable.
        /// </summary>
        private IBuyMethod GetBuyMethod(int code)
        {
            ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
            ItemDefinition itemDefinition = itemSettings.GetItemDefinition(code);

            if (itemDefinition.HasCapability<IBuyable>())
            {
                IBuyable itemInfo = itemDefinition.GetCapability<IBuyable>();
                return itemInfo.GetBuyMethod("default");
            }

            return null;
        }

        private List<ItemDefinition> GetEquipmentItems()
        {
            ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();

            List<ItemDefinition> equipments = new List<ItemDefinition>();
            // Every item tagged heroEquipment is a candidate; visibility, unlock level and
            // coming-soon filters are applied by the callers.
            equipments.AddRange(itemSettings.GetItemsByTag("heroEquipment"));
            return equipments;
        }

        public List<EquipmentDefinition> GetVisibleEquipmentItems()
        {
            List<ItemDefinition> itemDefinitions = GetEquipmentItems();
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

            List<EquipmentDefinition> visibleItems = new List<EquipmentDefinition>();

            foreach (ItemDefinition itemDefinition in itemDefinitions)
            {
                if (IsEquipmentItemVisible(itemDefinition))
                {
                    // Each visible item code is mapped to its equipment definition, keeping the
                    // order of the tag lookup.
                    visibleItems.Add(unitSettings.GetEquipmentDefinition(itemDefinition.Code));
                }
            }
            return visibleItems;
        }

        private bool IsEquipmentItemVisible(ItemDefinition equipmentItem)
        {
            Taggable infoTaggable = equipmentItem.HasCapability<Taggable>() ? equipmentItem.GetCapability<Taggable>() : null;
            return infoTaggable == null || !infoTaggable.HasTag(HIDDEN_TAG);
        }

        public bool IsEquipmentEquipped(int code)
        {
            // Copies the enumerable into a list only to call Contains; each call reads the
            // equipped set again.
            return new List<int>(GetEquippedItems()).Contains(code);
        }

        public bool HasEquipmentItemInStock(int code)
        {
            // True only for a positive stock count of this code.
            return StockService.GetQuantity(code) > 0;
        }

        public bool IsEquipmentItemUnlocked(int code)
        {
            IBuyMethod buyMethod = GetBuyMethod(code);

            // An item with no default buy method is reported as locked; otherwise the buy method's
            // lock decides.
            return buyMethod != null && LockService.CheckLock(buyMethod.Lock);
        }

        public int? GetEquipmentItemUnlockLevel(int code)
        {
            IBuyMethod buyMethod = GetBuyMethod(code);

            if (buyMethod != null && buyMethod.Lock != null)
            {
                // Only a user-stats condition that requires a HeroXp level gives a number; locks
                // on other stats or other condition kinds return null.
                UserStatsUnlockCondition lockCondition = buyMethod.Lock.GetUnlockCondition<UserStatsUnlockCondition>();
                if (lockCondition != null && lockCondition.RequiresLevel(StatUnit.HeroXp))
                {
                    return lockCondition.GetRequiredLevel(StatUnit.HeroXp);
                }
            }

            return null;
        }

        public IEnumerable<ItemInfo> GetEquipmentItemCost(int code)
        {
            IBuyMethod buyMethod = GetBuyMethod(code);

            if (buyMethod != null)
            {
                return ItemFacade.GetCostsItemInfos(buyMethod.Cost, null);
            }
            else
            {
                // A missing buy method is logged and returned as null, so callers must handle a
                // null cost list.
                log.WarnFormat("Hero equipment {0} has no cost info", code);
                return null;
            }
        }

        public ICanDoItResult CanBuyEquipmentItem(int code, params OperationFlag[] flags)
        {
            // Always one unit through the default buy method; the flags are passed through, which
            // lets the retry add PayBribe.
            return CommandFacade.CanBuyItem(code, 1, "default", flags);
        }

        public void TryBuyEquipmentItem(int code, Action<bool> callback)
        {
            TryBuyEquipmentItem(code, new OperationFlag[0], callback);
        }

        private void TryBuyEquipmentItem(int code, OperationFlag[] flags, Action<bool> callback)
        {
            ICanDoItResult canBuy = CanBuyEquipmentItem(code, flags);

            if (!canBuy.Success)
            {
                // Built on every failure but used only for the three shortfall results: the
                // notification can later call back into this method with PayBribe set and the same
                // callback.
                BuyEquipmentPostponementCommandDelegate handler = new BuyEquipmentPostponementCommandDelegate(TryBuyEquipmentItem, code, new OperationFlag[] { OperationFlag.PayBribe }, callback);
                if (canBuy is InsufficientStockResult)
                {
                    CommandFacade.NotifyMissingRequirements(canBuy, handler);
                }
                else if (canBuy is InsufficientStatsResult)
                {
                    CommandFacade.NotifyMissingRequirements(canBuy, handler);
                }
                else if (canBuy is InsufficientStockAndStatsResult)
                {
                    CommandFacade.NotifyMissingRequirements(canBuy, handler);
                }
                else
                {
                    // Other failures end here and report false; for shortfall results the callback
                    // is not called now, only when the retry runs.
                    if (callback != null)
                    {
                        callback(canBuy.Success);
                    }
                }
            }
            else
            {
                // Buys one unit and puts it in stock; this does not equip it, which
                // SetEquippedItems does separately.
                OperationResult opResult = CommandService.BuyAndStockItem(code, 1, "default", flags);

                if (opResult.Success)
                {
                    ItemDefinition item = ItemFacade.GetItemDefinition(code);
                    // Tracking happens only on success, with costs and rewards summarized from the
                    // operation result.
                    TrackingService.Track("item", new Dictionary<string, object>
                    {
                        { "Action", "buyAndStock"},
                        { "Success", true},
                        { "Item", item },
                        { "Costs", CommandFacade.SummarizeUserStatTradeValues(opResult.Costs)},
                        { "Rewards", CommandFacade.SummarizeUserStatTradeValues(opResult.Rewards)}
                    });
                }

                // The callback receives the outcome whether the purchase succeeded or not.
                if (callback != null)
                {
                    callback(opResult.Success);
                }
            }
        }

        public List<EquipmentDefinition> GetEquipmentsByLevel(int level, bool includeComingSoon)
        {
            List<ItemDefinition> itemDefinitions = GetEquipmentItems();
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

            List<EquipmentDefinition> visibleItems = new List<EquipmentDefinition>();

            foreach (ItemDefinition itemDefinition in itemDefinitions)
            {
                // Items without a HeroXp level requirement never match; the match is exact, so
                // level 5 lists only items unlocked at exactly 5.
                int? unlockLevel = GetEquipmentItemUnlockLevel(itemDefinition.Code);
                if (unlockLevel != null && unlockLevel.Value == level)
                {
                    // Coming-soon items are dropped unless requested; while enableAllEquipment is
                    // on, none count as coming soon.
                    if (includeComingSoon || !IsComingSoonLocked(itemDefinition.Code))
                    {
                        visibleItems.Add(unitSettings.GetEquipmentDefinition(itemDefinition.Code));
                    }
                }
            }
            return visibleItems;
        }

        #endregion

        #region XP Rewards

        public ItemInfo GetUnmodifiedXPReward(Unit unit)
        {
			// Uses the unit's HeroKillReward as the reward to evaluate.
			return GetUnmodifiedXPReward(unit.LevelStatsDefinition.HeroKillReward);
        }

        /// <summary>Essa función calcula los XP de heroe tal cual estan en la definición del dodge, sin ningún factor especial ni bonus.</summary>
        public ItemInfo GetUnmodifiedXPReward(ITradeValue reward)
        {
			BasicOperationContext context = new BasicOperationContext();
			context.Put("heroXpFactor", 1);
			return ItemFacade.GetRewardItemInfo(reward, context);
        }

        #endregion

        #region Coming Soon

        public bool IsComingSoonLocked(int itemCode)
        {
            // The switch overrides the tags, so every item reads as available while it is on.
            if (Context.Instance.GetObject<SwitchService>("switchService").IsEnabled("game.enableAllEquipment"))
            {
                return false;
            }

            ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
            ItemDefinition itemDefinition = itemSettings.GetItemDefinition(itemCode);

            Taggable infoTaggable = itemDefinition.HasCapability<Taggable>() ? itemDefinition.GetCapability<Taggable>() : null;
            return infoTaggable != null && infoTaggable.HasTag(COMING_SOON_TAG);
        }

        #endregion

        #region Tutorial

        public bool IsTutorialDone()
        {
            return CounterFacade.GetValue(TutorialCounter) > 0;
        }

        #endregion

        #region Visibility

        public bool IsUnlocked()
        {
            // Unlock the hero if the tutorial is done, if the player is on the hero awakening tutorial or if we already have the hero.
            return IsTutorialDone() || TutorialFacade.GetCurrentTutorialName().StartsWith("HeroAwakening") || IsHeroAwake();
        }

        public void Enter()
        {
            if (IsUnlocked())
            {
                // The debug switch replaces the normal hero popup with the opponent view, showing
                // the player's own hero built as an attacker unit with no id.
                if (Context.Instance.GetObject<SwitchService>("switchService").IsEnabled("debug.showHeroAsOpponent"))
                {
                    OpponentHeroPopup opponentHeroPopup = PopupManager.Create<OpponentHeroPopup>("Hero/OpponentHeroPopup");

                    UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
                    Unit heroUnit = new Unit(unitSettings.ShogunDefinition, GetCurrentLevel(), UnitTeam.Attacker, GetEquippedEquipments(), GetCustomizationInfo(), null);
                    opponentHeroPopup.SetOpponentHeroInfo(heroUnit);

                    PopupManager.Show(opponentHeroPopup);
                }
                else
                {
                    HeroPopup popup = PopupManager.Create<HeroPopup>("Hero/HeroPopup");
                    PopupManager.Show(popup);
                }
            }
            else
            {
                // Locked players get the generic locked-features popup naming Hero instead of any
                // hero view.
                LockedFeaturesPopup popup = PopupManager.Create<LockedFeaturesPopup>("lockedFeaturesPopup");
                popup.Features = "Hero";
                PopupManager.Show(popup);
            }
        }

        #endregion

        #region APPoint

        public Unit GetUserHero()
        {
            return GetUserHero(UnitTeam.Attacker);
        }

        /// <summary>
        /// Builds a new Unit on each call from the current level, equipped equipment and
        /// customization; id is passed through and may stay null.
        /// </summary>
        public Unit GetUserHero(UnitTeam team, int? id = null)
        {
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            return new Unit(unitSettings.ShogunDefinition, GetCurrentLevel(), team, GetEquippedEquipments(), GetCustomizationInfo(), id);
        }

        public Equipment GetEquipmentByTag(string tag)
        {
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
            IList<ItemDefinition> tagDef = itemSettings.GetItemsByTag(tag);
            // Takes the first item carrying the tag, so the tag must match at least one item.
            return new Equipment(unitSettings.GetEquipmentDefinition(tagDef[0].Code), 1);
        }

        public RarityCategory GetUserHeroRarity()
        {
			Unit hero = GetUserHero();

			return GetRarityCategory(hero);
        }

		public RarityCategory GetRarityCategory(Unit heroUnit)
		{
		    // Only the hero's equipment decides rarity, not its level or customization.
		    RarityDefinition rarityDefinition = GetRarestDef(heroUnit.Equipments);
		    return rarityDefinition == null ? RarityCategory.Unknown : rarityDefinition.Category;
		}

        private RarityDefinition GetRarestDef(IEnumerable<Equipment> equipments)
        {
            // Starts from Common, so an empty equipment list, or one with nothing rarer, gives
            // Common; a lower Priority means rarer.
            RarityDefinition rarestDefinition = new RarityDefinition(RarityCategory.Common.Id, 0);

            foreach(Equipment equip in equipments)
            {
                RarityDefinition currentRarityDef = ItemFacade.GetRarity(equip.Definition.Code);
                // Only a strictly lower priority replaces the best so far, so on ties the earlier
                // equipment wins.
                if (currentRarityDef.Category.Priority < rarestDefinition.Category.Priority)
                {
                    rarestDefinition = currentRarityDef;
                }
            }

            return rarestDefinition;
        }
        
        #endregion

        #region Customization

        public CustomizationInfo GetCustomizationInfo()
        {
            return HeroService.GetCustomization();
        }

        public OperationResult SetCustomizationInfo(CustomizationInfo customization)
        {
            // Customization is written through the command service and read back through
            // HeroService by GetCustomizationInfo.
            return CommandService.CustomizeHero(customization);
        }

        #endregion
    }
}
