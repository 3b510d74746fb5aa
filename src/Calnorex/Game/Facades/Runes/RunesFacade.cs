/*
 * Gives the game its view of runes, items tagged "rune" that units carry as equipment. It answers
 * whether the feature is unlocked, what a unit has equipped and which runes are in stock. It also
 * opens the rune selector or a locked-feature popup, and buys extra rune slots through the
 * "incrementDepotCapacity" buy method. Slot purchases first check affordability through
 * GameCommandFacade. When resources are missing, the player gets a retry command that repeats the
 * purchase with the PayBribe flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Dungeons;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.UI.Parts.Cards;
using Calnorex.Commons.Popups;

namespace Calnorex.Game.Facades.Runes
{
    /// <summary>
    /// Plain display data for one rune, filled from its view definition and rarity by GetRunesInfo.
    /// </summary>
    public class RuneInfo
    {
        public string name;
        public int code;
        public string iconName;
        public string atlasName;
        public string type;
        public RarityCategory rarityCategory;

        public RuneInfo(string name, int code, RarityCategory rarityCategory, string type, string iconName, string atlasName)
        {
            this.name = name;
            this.code = code;
            this.rarityCategory = rarityCategory;
            this.type = type;
            this.iconName = iconName;
            this.atlasName = atlasName;
        }
    }

    public class RunesFacade : BaseFacade
    {
        private const string RuneSlotBuyMethodName = "incrementDepotCapacity";

        [Inject]
        private ISwitchService SwitchService { get; set; }

        [Inject]
        private IStockService StockService { get; set; }

        [Inject]
        private IGameCommandService CommandService { get; set; }

        [Inject]
        private GameItemFacade ItemFacade { get; set; }

        [Inject]
        private GameCommandFacade CommandFacade { get; set; }

        [Inject]
        private UnitFacade UnitFacade { get; set; }

        [Inject]
        private CombatFacade CombatFacade { get; set; }

        [Inject]
        private ArenaFacade ArenaFacade { get; set; }

        [Inject]
        private HeroFacade HeroFacade { get; set; }

        [Inject]
        private ITrackingService TrackingService { get; set; }

        [Inject]
        private PopupManager PopupManager { get; set; }

        [Inject]
        private DungeonsFacade DungeonsFacade { get; set; }

        public bool IsUnlocked()
        {
            // The "game.ignoreRunesLocks" switch opens the feature regardless of the dungeon
            // tutorial.
            return this.SwitchService.IsEnabled("game.ignoreRunesLocks") || this.DungeonsFacade.IsTutorialDone();
        }

        public IList<ItemDefinition> GetRunesDefinitions()
        {
            return this.ItemFacade.GetItemDefinitionsByTag("rune");
        }

        public bool HasRunesEquipped(int unitCode)
        {
            // A unit counts as runed when UnitFacade reports at least one equipped item for it.
            return this.GetEquippedRuneCodes(unitCode).Count > 0;
        }

        public List<int> GetEquippedRuneCodes(int unitCode)
        {
            return this.UnitFacade.GetEquippedItems(unitCode).ToList();
        }

        public List<RuneInfo> GetRunesInfo(int unitCode)
        {
            return this.GetRunesInfo(this.GetEquippedRuneEquipments(unitCode));
        }

        public List<RuneInfo> GetRunesInfo(IEnumerable<Equipment> equipments)
        {
            List<RuneInfo> runesInfo = new List<RuneInfo>();
            foreach (Equipment equipment in equipments)
            {
                ViewDefinition viewDef = this.ItemFacade.GetViewDefinition(equipment.Definition.Code);
                // Each entry combines the view definition's name, type name, icon and atlas with
                // the rarity category looked up for the same equipment code.
                runesInfo.Add(new RuneInfo(viewDef.Name, equipment.Definition.Code, this.ItemFacade.GetRarityCategory(equipment.Definition.Code), viewDef.Type.Name, viewDef.IconName, viewDef.AtlasName));
            }
            return runesInfo;
        }

        public int GetUnlockedRunesSlotsCount(int unitCode)
        {
            return this.UnitFacade.GetEquipmentCapacity(unitCode);
        }

        public List<Equipment> GetEquippedRuneEquipments(int unitCode)
        {
            // A locked unit yields an empty list rather than its stored equipment codes.
            if (this.UnitFacade.IsUnitUnlocked(unitCode))
            {
                var unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
                return unitSettings.GetEquipments(this.GetEquippedRuneCodes(unitCode));
            }
            return new List<Equipment>();
        }

        public OperationResult SetEquippedRunes(int unitCode, IEnumerable<int> codes)
        {
            // Passes the codes straight to CommandService.SetUnitEquipments and returns its result
            // unchanged.
            return this.CommandService.SetUnitEquipments(unitCode, codes);
        }

        public int GetStockedRunesCount()
        {
            // Counts through the bag built by GetStockedRunes, which is rebuilt on every call.
            return this.GetStockedRunes().TotalCount;
        }

        /// <summary>
        /// Walks every rune-tagged item definition and adds its equipment definition to the bag
        /// with the quantity held in stock. Runes with zero stock are left out.
        /// </summary>
        public Bag<EquipmentDefinition> GetStockedRunes()
        {
            var unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            var itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
            var runesDefinitions = new List<ItemDefinition>(itemSettings.GetItemsByTag("rune"));

            var stockedRunes = new Bag<EquipmentDefinition>();

            foreach (var runeDefinition in runesDefinitions)
            {
                var quantity = this.StockService.GetQuantity(runeDefinition.Code);

                if (quantity > 0)
                {
                    stockedRunes.Add(unitSettings.GetEquipmentDefinition(runeDefinition.Code), quantity);
                }
            }

            return stockedRunes;
        }

        public bool HasRuneInStock(int code)
        {
            return this.StockService.GetQuantity(code) > 0;
        }

        List<int> GetRunedUnits()
        {
            List<int> runedUnit = new List<int>();
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            foreach (var unit in unitSettings.GetUnitsDefinitions())
            {
                // Enemy-only units are skipped, so only player units with at least one equipped
                // item are returned.
                if (!unit.OnlyEnemy && this.HasRunesEquipped(unit.Code))
                {
                    runedUnit.Add(unit.Code);
                }
            }
            return runedUnit;
        }

        public Popup Enter()
        {
            if (this.IsUnlocked())
            {
                return this.ShowRunesSelectorPopup();
            }
            else
            {
                // When the feature is locked, a locked-features popup naming "Runes" is shown and
                // returned instead of the selector.
                LockedFeaturesPopup popup = this.PopupManager.Create<LockedFeaturesPopup>("lockedFeaturesPopup");
                popup.Features = "Runes";
                this.PopupManager.Show(popup);
                return popup;
            }
        }

        public Popup ShowRunesSelectorPopup()
        {
            // With no available unit, no popup is created and null is returned, so callers of
            // Enter can receive null as well.
            List<int> availableUnits = this.GetAvailableUnitCodes();
            if (availableUnits.Count > 0)
            {
                var popup = this.PopupManager.Create<RunesSelectorPopup>("Runes/RunesSelectorPopup");
                var unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
                var itemSortSettings = SettingsModel.Instance.GetSettings<ItemSortSettings>();
                // Units are ordered by the settings' card sorter before their cards are added, so
                // the popup shows them in that order.
                availableUnits.Sort(itemSortSettings.CardsSorter);
                foreach (var unitCode in availableUnits)
                {
                    var unitDefinition = unitSettings.GetUnitDefinition(unitCode);
                    var viewDefinition = this.ItemFacade.GetViewDefinition(unitCode);
                    // Every card is built for the blue team with an Equip button in info mode.
                    popup.AddCardModel(new UnitCardModel(unitDefinition, viewDefinition, Team.Blue, ButtonType.Equip, StockableCardMode.Info, true, 0));
                }
                this.PopupManager.Show(popup);
                return popup;
            }
            return null;
        }

        private List<int> GetAvailableUnitCodes()
        {
            // The HashSet merges the four sources without duplicates before the hero is removed.
            // For example, unlocked {1, 2}, available {2, 3}, runed {4}, arena defense {1} and
            // hero 3 give {1, 2, 4}.
            var availableUnitCodes = new HashSet<int>();
            availableUnitCodes.UnionWith(this.CombatFacade.GetUnlockedUnits());
            availableUnitCodes.UnionWith(this.CombatFacade.GetAvailableUnits().Keys);
            availableUnitCodes.UnionWith(this.GetRunedUnits());
            availableUnitCodes.UnionWith(this.ArenaFacade.GetDefense().Units.Select(unit => unit.Code));
            availableUnitCodes.Remove(this.HeroFacade.GetHeroCode());
            return availableUnitCodes.ToList();
        }

        /// <summary>
        /// Returns the item's "incrementDepotCapacity" buy method, or null when the item definition
        /// has no IBuyable capability.
        /// </summary>
        private IBuyMethod GetRuneSlotBuyMethod(int code)
        {
            ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
            ItemDefinition itemDefinition = itemSettings.GetItemDefinition(code);
            if (itemDefinition.HasCapability<IBuyable>())
            {
                IBuyable buyable = itemDefinition.GetCapability<IBuyable>();
                return buyable.GetBuyMethod(RuneSlotBuyMethodName);
            }
            return null;
        }

        /// <summary>
        /// Takes the first non-null item info among the buy method's costs. If the item is not
        /// buyable or has no cost info, it logs a warning and returns null.
        /// </summary>
        public ItemInfo GetRuneSlotCost(int code)
        {
            IBuyMethod buyMethod = this.GetRuneSlotBuyMethod(code);
            if (buyMethod != null)
            {
                IEnumerable<ItemInfo> costsItemInfos = this.ItemFacade.GetCostsItemInfos(buyMethod.Cost);
                foreach (ItemInfo itemInfo in costsItemInfos)
                {
                    if (itemInfo != null)
                    {
                        return itemInfo;
                    }
                }
            }

            this.log.WarnFormat("Rune slot for unit {0} has no cost info", code);
            return null;
        }

        public ICanDoItResult CanBuyRuneSlot(int code, params OperationFlag[] flags)
        {
            // Checks buying exactly one unit of the item through the rune slot buy method, with
            // the given flags.
            return this.CommandFacade.CanBuyItem(code, 1, RuneSlotBuyMethodName, flags);
        }

        public void TryBuyRuneSlot(int code, Action<bool> callback)
        {
            // Starts without flags; PayBribe is only added by the retry command built on failure.
            this.TryBuyRuneSlot(code, new OperationFlag[0], callback);
        }

        public void TryBuyRuneSlot(int code, OperationFlag[] flags, Action<bool> callback)
        {
            ICanDoItResult result = this.CanBuyRuneSlot(code, flags);

            if (!result.Success)
            {
                // The retry command calls this same overload again with only the PayBribe flag and
                // the original callback. It is created on every failure but only passed on for
                // missing stock or stats.
                var postponementCommand = new BuyRuneSlotPostponementCommandDelegate(
                    (this.TryBuyRuneSlot), code, new[] { OperationFlag.PayBribe }, callback);

                // Missing stock, missing stats, or both are passed to NotifyMissingRequirements
                // with the retry command; the callback is not called here.
                if (result is InsufficientStockResult)
                {
                    this.CommandFacade.NotifyMissingRequirements(result, postponementCommand);
                }
                else if (result is InsufficientStatsResult)
                {
                    this.CommandFacade.NotifyMissingRequirements(result, postponementCommand);
                }
                else if (result is InsufficientStockAndStatsResult)
                {
                    this.CommandFacade.NotifyMissingRequirements(result, postponementCommand);
                }
                else if (callback != null)
                {
                    // Any other refusal reports false to the callback at once, since
                    // result.Success is false in this branch.
                    callback(result.Success);
                }
            }
            else
            {
                // When the check passes, the purchase is sent with the caller's flags and the
                // callback receives the command's success.
                var commandResult = this.CommandService.BuyItem(code, RuneSlotBuyMethodName, flags);
                if (callback != null)
                {
                    callback(commandResult.Success);
                }
            }
        }
    }
}
