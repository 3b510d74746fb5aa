/*
 * Answers questions about a unit identified by an integer code, such as its level, quantity,
 * unlock state, equipment, customization, category and power score. Every public query first
 * checks IsHero and IsShip and hands those cases to the hero or ship service. Any other code falls
 * back to settings, counters, stock and the unit's own item. Ordinary units keep their equipment
 * in the depot capability of the single item whose code matches the unit, so equipping moves items
 * between stock and that depot. The power score merges the unit's per-level combat stats with its
 * equipment's stats into one integer that is never negative.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Services.Depots;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Settings.Locks;
using Calnorex.Commons.Utils;
using Calnorex.Game.Events.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Services.Heroes;
using Calnorex.Game.Services.Ships;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Services.Units {
   public class UnitService : IUnitService {
      /// <summary>
      /// When a unit definition's Tags contain this string, GetUnitType returns it instead of the
      /// unit's category.
      /// </summary>
      private const string DragonType = "dragon";

        /// <summary>
        /// SetEquippedItems raises this only after an ordinary unit's equipment changes; hero and
        /// ship equipment changes never raise it.
        /// </summary>
        public event EventHandler<EquipUnitEventArgs> unitEquipped;

        public UnitService() {}

      private IHeroService HeroService { get; set; }

      private IShipService ShipService { get; set; }

      private IItemService ItemService { get; set; }

      private ILockService LockService { get; set; }

      private IDepotService DepotService { get; set; }

      private IStockService StockService { get; set; }

      private ICounterService CounterService { get; set; }

      private IUserStatsService UserStatsService { get; set; }

      /// <summary>
      /// Resolves the item that carries an ordinary unit's depot. Exactly one item must match the
      /// code; zero or several matches throw, with the count in the message.
      /// </summary>
      private Item GetUnitItem(int code) {
         IList<Item> unitItems = ItemService.GetItemsByCode(code);
         if (unitItems.Count != 1) {
            throw new Exception(unitItems.Count + " items found for unit " + code);
         }
         return unitItems[0];
      }

      public bool IsHero(int code) {
         return (code == HeroService.GetHeroCode());
      }

        public bool IsShip(int code) {
            return (code == ShipService.GetShipCode());
        }

        public bool HasLeveler(int code) {
            LinkSettings linkSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
            IList<string> references = linkSettings.GetReferences("leveler", code);
            return references != null && references.Count > 0;
        }

        /// <summary>
        /// Parses the first "leveler" link reference as the code of the counter that stores the
        /// unit's level. It throws when there is no reference, so GetLevel and GetMaxLevel call
        /// HasLeveler first. A non-numeric reference makes int.Parse throw.
        /// </summary>
        private int GetLeveler(int code) {
            LinkSettings linkSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
            IList<string> references = linkSettings.GetReferences("leveler", code);
            if (references == null || references.Count == 0) {
                throw new Exception("No leveler reference for unit " + code);
            }
            return int.Parse(references[0]);
        }

        /// <summary>
        /// The hero's level is the level reached in the HeroXp stat. Ships are fixed at level 1,
        /// units with a leveler read the counter it points to, and every other unit is level 1.
        /// </summary>
        public int GetLevel(int code) {
            if (IsHero(code)) {
                UserStats stats = UserStatsService.GetStats();
                LeveledStat stat = stats.GetStat<LeveledStat>(StatUnit.HeroXp);
                LevelDefinition level = stat.GetLevel();
                return level.Num;
            }

            if (IsShip(code)) {
                return 1;
            }

            if (HasLeveler(code)) {
                int leveler = GetLeveler(code);
                return CounterService.GetValue(leveler);
            }

            return 1;
        }

        /// <summary>
        /// Mirrors GetLevel for the upper bound. The hero gets its last XP level number, or 0 when
        /// the definition has no levels, and ships and units without a leveler cap at 1. A leveler
        /// counter with no maximum reports int.MaxValue, so callers can compare against it without
        /// a null check.
        /// </summary>
        public int GetMaxLevel(int code) {
            if (IsHero(code)) {
                UserStats stats = UserStatsService.GetStats();
                LeveledStat stat = stats.GetStat<LeveledStat>(StatUnit.HeroXp);
                LeveledStatDefinition definition = stat.LeveledStatDefinition;
                LevelDefinition lastLevel = definition.GetLastLevel();
                return lastLevel != null ? lastLevel.Num : 0;
            }

            if (IsShip(code)) {
                return 1;
            }

            if (HasLeveler(code)) {
                int leveler = GetLeveler(code);
                int? maxValue = CounterService.GetMaxValue(leveler);
                return maxValue.HasValue ? maxValue.Value : int.MaxValue;
            }

            return 1;
        }

      /// <summary>
      /// The hero counts as one unit only while the hero service reports it ready, otherwise zero;
      /// ships always count as one.
      /// </summary>
      public int GetQuantity(int code) {
         if (IsHero(code)) {
            return (HeroService.IsHeroReady() ? 1 : 0);
         }

         if (IsShip(code)) {
            return 1;
         }

         // Some units are for the enemy only
         UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
         if (unitSettings.ExistsUnitDefinition(code)) {
            UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(code);
            if (unitDefinition.OnlyEnemy) {
               return 0;
            }
         }

         // Ordinary units are counted from stock under their own code.
         return StockService.GetQuantity(code);
      }

      /// <summary>
      /// Heroes are unlocked once awake and ships always are. Other units are unlocked unless the
      /// lock settings define a lock for the code; in that case the lock service's early unlock
      /// decides.
      /// </summary>
      public bool IsUnitUnlocked(int code) {
         if (IsHero(code)) {
            return HeroService.IsHeroAwake();
         }

         if (IsShip(code)) {
            return true;
         }

         LockSettings lockSettings = SettingsModel.Instance.GetSettings<LockSettings>();
         return (lockSettings.HasLock(code) ? LockService.HasEarlyUnlock(code) : true);
      }

      /// <summary>
      /// Ordinary unit counts live in stock under the unit code, so adding or removing units is
      /// only a stock change, with no hero or ship check.
      /// </summary>
      public void AddUnits(int code, int quantity) {
         StockService.StockItems(code, quantity);
      }

      public void RemoveUnits(int code, int quantity) {
         StockService.RemoveItems(code, quantity);
      }

      /// <summary>
      /// Heroes and ships report their own capacity. Any other unit uses the total capacity of its
      /// item's depot, which throws through GetUnitItem unless exactly one item matches.
      /// </summary>
      public int GetEquipmentCapacity(int code) {
         if (IsHero(code)) {
            return HeroService.GetEquipmentCapacity();
         }

         if (IsShip(code)) {
            return ShipService.GetEquipmentCapacity();
         }

         Item unitItem = GetUnitItem(code);
         Commons.Models.Capabilities.Depots.IDepot depot = unitItem
            .GetCapability<Commons.Models.Capabilities.Depots.IDepot>();
         return depot.TotalCapacity;
      }

      public IEnumerable<int> GetEquippedItems(int code) {
         if (IsHero(code)) {
            return HeroService.GetEquippedItems();
         }

         if (IsShip(code)) {
            return ShipService.GetEquippedItems();
         }

         Item unitItem = GetUnitItem(code);
         Commons.Models.Capabilities.Depots.IDepot depot = unitItem
            .GetCapability<Commons.Models.Capabilities.Depots.IDepot>();
         return depot.Content;
      }

      /// <summary>
      /// Replaces the whole equipment set rather than adding to it.
      /// </summary>
      public void SetEquippedItems(int code, IEnumerable<int> equipments) {
         if (IsHero(code)) {
            HeroService.SetEquippedItems(equipments);
         } else if (IsShip(code)) {
            ShipService.SetEquippedItems(equipments, new BasicOperationContext());
         } else {
            Item unitItem = GetUnitItem(code);
            Commons.Models.Capabilities.Depots.IDepot depot = unitItem
               .GetCapability<Commons.Models.Capabilities.Depots.IDepot>();

            // Every item currently in the depot goes back to stock with its stored quantity before
            // the depot is cleared. Pieces already equipped can then be taken from stock again
            // below, and pieces left out of the new set stay in stock.
            foreach (int equipment in depot.Content.Keys) {
               StockService.StockItems(equipment, depot.Content.GetQuantity(equipment));
            }

            DepotService.Clear(unitItem);
            // ToArray reads the sequence once. Each entry moves one item from stock into the
            // depot, so a code listed twice is moved twice.
            foreach (int equipment in equipments.ToArray()) {
               StockService.RemoveItems(equipment, 1);
               DepotService.DepositItem(unitItem, equipment, 1);
            }

            // The event carries the equipments sequence as it was passed in, not the array built
            // above.
            if (unitEquipped != null) {
               unitEquipped(this, new EquipUnitEventArgs(code, equipments));
            }
         }
      }

      /// <summary>
      /// Only the hero has customization. Other codes get CustomizationInfo.Empty() here and from
      /// both GetEnemyCustomization overloads, while GetAttributes returns null for them.
      /// </summary>
      public CustomizationInfo GetCustomization(int code) {
         if (IsHero(code)) {
            return HeroService.GetCustomization();
         }
         return CustomizationInfo.Empty();
      }

      public CustomizationInfo GetEnemyCustomization(int code, IList<string> values) {
         if (IsHero(code)) {
            return HeroService.GetEnemyCustomization(values);
         }
         return CustomizationInfo.Empty();
      }

      public CustomizationInfo GetEnemyCustomization(int code, Dictionary<string, string> attributes) {
         if (IsHero(code)) {
            return HeroService.GetEnemyCustomization(attributes);
         }
         return CustomizationInfo.Empty();
      }

      public Dictionary<string, string> GetAttributes(int code, CustomizationInfo customization) {
         if (IsHero(code)) {
            return HeroService.GetAttributes(customization);
         }
         return null;
      }

      /// <summary>
      /// A definition tagged "dragon" overrides everything else; otherwise the type equals the
      /// category, which may be null.
      /// </summary>
      public string GetUnitType(int code, IEnumerable<int> equipments) {
         UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

         if (unitSettings.ExistsUnitDefinition(code)) {
            UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(code);
            if (unitDefinition.Tags.Contains(DragonType)) {
               return DragonType;
            }
         }

         return GetUnitCategory(code, equipments);
      }

      /// <summary>
      /// For the hero, the category comes from equipment: in the order given, the first Armor piece
      /// whose definition has a category modifier supplies that modifier's name, and equipment
      /// without a definition is skipped. Other units take the modifier from their own definition.
      /// The result is null when nothing matches.
      /// </summary>
      public string GetUnitCategory(int code, IEnumerable<int> equipments) {
         if (IsHero(code)) {
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

            foreach (int equipment in equipments) {
               if (unitSettings.HasEquipmentDefinition(equipment)) {
                  EquipmentDefinition equipmentDefinition = unitSettings.GetEquipmentDefinition(equipment);
                  if (equipmentDefinition.EquipmentType == EquipmentType.Armor) {
                     ModifierType modifier = equipmentDefinition.CategoryMod;
                     if (modifier != null) {
                        return modifier.Name;
                     }
                  }
               }
            }
         } else {
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            if (unitSettings.ExistsUnitDefinition(code)) {
               UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(code);
               ModifierType modifier = unitDefinition.CategoryMod;
               if (modifier != null) {
                  return modifier.Name;
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Returns 0 when the unit has no definition or no stats for the requested level. A null
      /// equipment list counts as no equipment, and pieces with no definition or no levels are
      /// ignored. Each remaining piece adds only the first value of its Levels collection, whatever
      /// the unit's level.
      /// </summary>
      public int GetUnitPower(int code, int level, IEnumerable<int> equipments) {
         UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

         if (unitSettings.ExistsUnitDefinition(code)) {
            UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(code);
            CombatStatsDefinition levelStats = unitDefinition.GetLevelStats(level);
            if (levelStats != null) {
               IList<CombatStatsDefinition> equipmentsStats = new List<CombatStatsDefinition>();
               if (equipments != null) {
                  foreach (int equipment in equipments) {
                     if (unitSettings.HasEquipmentDefinition(equipment)) {
                        var equipmentDefinition = unitSettings.GetEquipmentDefinition(equipment);
                        if (equipmentDefinition.Levels.Count > 0) {
                           var equipmentStatsDefinition = equipmentDefinition.Levels.Values[0];
                           equipmentsStats.Add(equipmentStatsDefinition);
                        }
                     }
                  }
               }

               return GetUnitPower(levelStats, equipmentsStats);
            }
         }
         return 0;
      }

      /// <summary>
      /// Sums hp, both resistances, min and max attack damage, crit chance and skill values over
      /// the unit and every equipment piece. The score is hp/2 + resistances + |max+min|/2 +
      /// (int)(crit*2) + average skill value, floored at 0. Example: hp 100, physical 10, magic 5,
      /// min 8, max 12, crit 1.5 and one skill worth 20 give 50 + 15 + 10 + 3 + 20 = 98.
      /// </summary>
      private int GetUnitPower(CombatStatsDefinition unitStatsDefinition,
         IEnumerable<CombatStatsDefinition> equipmentsStatsDefinitions) {
         int hp = unitStatsDefinition.Hp;
         int physicalResist = unitStatsDefinition.Resistances.Physical.Value;
         int magicResist = unitStatsDefinition.Resistances.Magic.Value;
         int attackMin = unitStatsDefinition.GetAttackMinDamage();
         int attackMax = unitStatsDefinition.GetAttackMaxDamage();
         double attackCrit = unitStatsDefinition.GetAttackCriticalChance();
         // The average covers only attacks and skills that yield a value. With no such entries the
         // skill term is 0, which avoids dividing by zero.
         int skillCount = 0;
         int skillSum = 0;
         foreach (AttackDefinition attackDefinition in unitStatsDefinition.Attacks) {
            int? value = GetSkillValue(attackDefinition);
            if (value.HasValue) {
               skillSum += value.Value;
               skillCount++;
            }
         }
         foreach (SkillDefinition skillDefinition in unitStatsDefinition.Skills) {
            int? value = GetSkillValue(skillDefinition.MainAttack);
            if (value.HasValue) {
               skillSum += value.Value;
               skillCount++;
            }
         }
         foreach (CombatStatsDefinition combatStatsDefinition in equipmentsStatsDefinitions) {
            hp += combatStatsDefinition.Hp;
            physicalResist += combatStatsDefinition.Resistances.Physical.Value;
            magicResist += combatStatsDefinition.Resistances.Magic.Value;
            attackMin += combatStatsDefinition.GetAttackMinDamage();
            attackMax += combatStatsDefinition.GetAttackMaxDamage();
            attackCrit += combatStatsDefinition.GetAttackCriticalChance();
            // Inside the equipment loop these iterate the equipment's attacks and skills, so each
            // piece adds its own skills to the sum and the count.
            foreach (AttackDefinition attackDefinition in combatStatsDefinition.Attacks) {
               int? value = GetSkillValue(attackDefinition);
               if (value.HasValue) {
                  skillSum += value.Value;
                  skillCount++;
               }
            }
            foreach (SkillDefinition skillDefinition in combatStatsDefinition.Skills) {
               int? value = GetSkillValue(skillDefinition.MainAttack);
               if (value.HasValue) {
                  skillSum += value.Value;
                  skillCount++;
               }
            }
         }

         return Math.Max(
            hp / 2 +
            physicalResist +
            magicResist +
            (Math.Abs(attackMax + attackMin) / 2) +
            (int)(attackCrit * 2) +
            (skillCount <= 0 ? 0 : skillSum / skillCount), 0
         );
      }

      /// <summary>
      /// Only attacks with a skill type count, valued at half the absolute sum of max and min
      /// damage, with missing damage read as 0, plus the skill type's modifier. Example: max 30, no
      /// min, modifier 5 gives 15 + 5 = 20. Without a skill type it returns null, which leaves the
      /// entry out of the average.
      /// </summary>
      private int? GetSkillValue(AttackDefinition attackDefinition) {
         if (attackDefinition != null && attackDefinition.SkillType != null) {
            return Math.Abs((attackDefinition.MaxDamage ?? 0) + (attackDefinition.MinDamage ?? 0)) / 2 +
                    attackDefinition.SkillType.Modifier;
         }
         return null;
      }
   }
}
