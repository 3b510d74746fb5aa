/*
 * Computes power, dominant type, level and hero XP bonus for armies, using UnitService for each
 * unit's power and type and UnitSettings for definitions. User armies read each unit's level and
 * equipment from the player's current unit state, while enemy armies carry their own level and
 * equipment per unit. Both metadata overloads feed a power-weighted type tally into GetArmyType
 * and the total power into the army level lookup.
 */
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Services.Units;
using Calnorex.Game.Settings.Units;
using Calnorex.Commons.Settings;

namespace Calnorex.Game.Services.Armies
{
	public class ArmyService : IArmyService
	{
        private const string Balanced = "Balanced";

        private IUnitService UnitService { get; set; }

		/// <summary>
		/// Each unit's power is added to the total and to its type's tally, so the type with the
		/// most power wins, not the one with the most units. Units with no type still count toward
		/// power.
		/// </summary>
		public ArmyMetadata GetArmyMetadata(UserArmy army)
		{
		    int armyPower = 0;
            Bag<string> armyTypes = new Bag<string>();
			foreach (UserUnit unit in army.Units)
            {
			    int level = UnitService.GetLevel(unit.Code);
                IEnumerable<int> equippedItemsCodes = this.UnitService.GetEquippedItems(unit.Code);
                int unitPower = UnitService.GetUnitPower(unit.Code, level, equippedItemsCodes);
                armyPower += unitPower;
                string unitType = UnitService.GetUnitType(unit.Code, equippedItemsCodes);
			    if (unitType != null)
			    {
                    armyTypes.Add(unitType, unitPower);
			    }
            }
		    return this.GetArmyMetadata(this.GetArmyType(armyTypes), armyPower);
		}

        public ArmyMetadata GetArmyMetadata(EnemyArmy army)
        {
            int armyPower = 0;
            Bag<string> armyTypes = new Bag<string>();
            foreach (EnemyUnit unit in army.Units)
            {
                int unitPower = UnitService.GetUnitPower(unit.Code, unit.Level, unit.Equipments);
                armyPower += unitPower;
                string unitType = UnitService.GetUnitType(unit.Code, unit.Equipments);
                if (unitType != null)
                {
                    armyTypes.Add(unitType, unitPower);
                }
            }
            return this.GetArmyMetadata(this.GetArmyType(armyTypes), armyPower);
        }

		private ArmyMetadata GetArmyMetadata(string armyType, int armyPower)
		{
		    UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
			int armyLevel = unitSettings.GetArmyLevelByPower(armyPower);
		    return new ArmyMetadata(armyType, armyPower, armyLevel);
		}

	    /// <summary>
	    /// Picks the type with the strictly greatest total; a tie at the top or an empty tally
	    /// gives Balanced. maxThisRound counts how many types share the current maximum and resets
	    /// to 1 when a larger one appears. Example: A 10, B 20, C 20 ends with max 20 shared by two
	    /// types, so the result is Balanced.
	    /// </summary>
	    private string GetArmyType(Bag<string> types)
	    {
	        string mainType = null;
	        int maxThisRound = 0;
	        int max = int.MinValue;
	        foreach (string type in types.Keys)
	        {
	            int quantity = types.GetQuantity(type);
	            if(quantity == max)
	            {
	                ++maxThisRound;
	            } 
                else if(quantity > max)
	            {
	                mainType = type;
	                max = quantity;
	                maxThisRound = 1;
	            }
	        }

	        return mainType == null || maxThisRound != 1 ? Balanced : mainType;
	    }

        /// <summary>
        /// Same power sum as GetArmyMetadata, without the type tally.
        /// </summary>
        public int GetArmyPower(UserArmy army)
		{
			int power = 0;
			foreach (UserUnit unit in army.Units)
            {
			    int level = UnitService.GetLevel(unit.Code);
                IEnumerable<int> equippedItemsCodes = this.UnitService.GetEquippedItems(unit.Code);
			    power += UnitService.GetUnitPower(unit.Code, level, equippedItemsCodes);
			}
			return power;
		}

        public int GetArmyPower(EnemyArmy army)
        {
            int power = 0;
            foreach (EnemyUnit unit in army.Units)
            {
                power += UnitService.GetUnitPower(unit.Code, unit.Level, unit.Equipments);
            }
            return power;
        }

        /// <summary>
        /// Starts from a factor of 1 and adds the HeroXpFactor bonus of each unit's stats at its
        /// current level and of each equipped item. Items use the first entry of their Levels
        /// collection whatever the unit's level. Example: two units at 0.1 each plus one item at
        /// 0.05 give 1.25.
        /// </summary>
        public RewardBonusDefinition GetRewardBonus(UserArmy army)
        {
            float heroXpFactor = 1f;
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            foreach (UserUnit unit in army.Units)
            {
                int level = UnitService.GetLevel(unit.Code);
                UnitDefinition unitDefinition = unitSettings.GetUnitDefinition(unit.Code);
                CombatStatsDefinition combatStatsDefinition = unitDefinition.GetLevelStats(level);
                if(combatStatsDefinition.RewardBonus != null)
                {
                    heroXpFactor += combatStatsDefinition.RewardBonus.HeroXpFactor;
                }

                IEnumerable<int> equippedItemsCodes = this.UnitService.GetEquippedItems(unit.Code);
                foreach (int equipmentId in equippedItemsCodes)
			    {
			        EquipmentDefinition equipmentDefinition = unitSettings.GetEquipmentDefinition(equipmentId);
                    if (equipmentDefinition.Levels.Count > 0)
                    {
                        CombatStatsDefinition equipmentCombatStatsDefinition = equipmentDefinition.Levels.Values[0];
                        if(equipmentCombatStatsDefinition.RewardBonus != null)
                        {
                            heroXpFactor += equipmentCombatStatsDefinition.RewardBonus.HeroXpFactor;
                        }
                    }
                }

            }
            return new RewardBonusDefinition(heroXpFactor);
        }
	}
}
