/*
 * Indexes unit, spell, equipment and weather definitions by code, units and equipment by tag, and
 * equipment by type. All of these indexes are filled once in the constructor. The constructor also
 * fills a table that maps army power to an army level. Lookups by code throw on unknown codes, and
 * the Has and Exists methods let callers check first. The hero definition is picked from the tag
 * index after units are sorted by code.
 */
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using System.Collections.Generic;
using System;

namespace Calnorex.Game.Settings.Units {
public class UnitSettings : ISettings {
	/// <summary>
	/// Set once in the constructor to the first unit tagged "hero".
	/// </summary>
	public UnitDefinition ShogunDefinition { get; private set; }
	/// <summary>
	/// Top threshold of the army power table, also exposed through GetLastPowerArmyLimit.
	/// </summary>
	private static int LAST_POWER_ARMY_LIMIT = 6000;

	public static int GetLastPowerArmyLimit(){
			return LAST_POWER_ARMY_LIMIT;
	}
	
	/// <summary>
	/// SortedDictionary, so Values enumerate in ascending code order regardless of input order.
	/// </summary>
	private SortedDictionary<int, UnitDefinition> unitDefinitions = new SortedDictionary<int, UnitDefinition>();
	/// <summary>
	/// Each unit is added once under each of its tags. Units are added in ascending code order
	/// because the input list is sorted first.
	/// </summary>
	private MultiDictionary<string, UnitDefinition> unitsByTag = new MultiDictionary<string, UnitDefinition>(); // Type > Unit Definitions
	/// <summary>
	/// Filled from the limits table in the constructor and read only by GetArmyLevelByPower.
	/// </summary>
	private Calnorex.Commons.Utils.Collections.RangeDictionary<int, int> armyLevels = new Calnorex.Commons.Utils.Collections.RangeDictionary<int, int>();
	private SortedDictionary<int, SpellDefinition> spellDefinitions = new SortedDictionary<int, SpellDefinition>();
	private SortedDictionary<int, EquipmentDefinition> equipmentDefinitions = new SortedDictionary<int, EquipmentDefinition>();
	private MultiDictionary<EquipmentType, EquipmentDefinition> equipmentsByType = new MultiDictionary<EquipmentType, EquipmentDefinition>();
	private MultiDictionary<string, EquipmentDefinition> equipmentsByTag = new MultiDictionary<string, EquipmentDefinition>();
	private SortedDictionary<int, WeatherDefinition> weatherDefinitions = new SortedDictionary<int, WeatherDefinition>();

	public UnitSettings(List<UnitDefinition> unitDefinitions, List<SpellDefinition> spellDefinitions, 
							List<EquipmentDefinition> equipmentDefinitions, List<WeatherDefinition> weatherDefinitions) {

		// Ordering the units list by code (don't remove this line).
		unitDefinitions.Sort(UnitCompare);
		// A repeated code keeps the last definition here, but both copies are still added to the
		// tag index.
		foreach (UnitDefinition unit in unitDefinitions) {
			this.unitDefinitions[unit.Code] = unit;
			foreach (string tag in unit.Tags) {
				unitsByTag.Add(tag, unit);
			}
		}
		// Requires at least one unit tagged "hero"; because of the earlier sort, index 0 is the
		// first hero added in code order.
		ShogunDefinition = GetUnitDefinitionsByTag("hero")[0];

		// Ordering the spell list by code
		spellDefinitions.Sort(SpellCompare);
		foreach (SpellDefinition spell in spellDefinitions) {
			this.spellDefinitions[spell.Code] = spell;
		}

		// Sorting first makes the type and tag indexes receive equipment in ascending code order.
		// List.Sort also reorders the caller's list in place.
		equipmentDefinitions.Sort(EquipmentCompare);
		foreach(EquipmentDefinition eq in equipmentDefinitions) {
			this.equipmentDefinitions[eq.Code] = eq;
			equipmentsByType.Add(eq.EquipmentType, eq);
			foreach(string tag in eq.Tags) {
				equipmentsByTag.Add(tag, eq);
			}
		}
		// Weather is not sorted, but the SortedDictionary still orders it by code.
		foreach(WeatherDefinition wd in weatherDefinitions) {
			this.weatherDefinitions[wd.Code] = wd;
		}

		// Each threshold is added with its array index as the level, giving 11 entries with levels
		// 0 to 10; for example 870 maps to level 2.
		int[] limits = {0, 1, 870, 1150, 2500, 3300, 3800, 4250, 4800, 5200, LAST_POWER_ARMY_LIMIT};
		for (int i = 0; i < limits.Length; i++) {
			armyLevels.Add(limits[i], i);
		}
	}

	/// <summary>
	/// Code is the integer dictionary key, so the comparison is numeric.
	/// </summary>
	private static int UnitCompare(UnitDefinition x, UnitDefinition y) {
		return x.Code.CompareTo(y.Code);
	}

	private static int SpellCompare(SpellDefinition x, SpellDefinition y) {
		return x.Code.CompareTo(y.Code);
	}

	private static int EquipmentCompare(EquipmentDefinition x, EquipmentDefinition y) {
		return x.Code.CompareTo(y.Code);
	}

	public bool ExistsUnitDefinition(int unitCode) {
		return this.unitDefinitions.ContainsKey(unitCode);
	}

	/// <summary>
	/// Performs the same check as ExistsUnitDefinition.
	/// </summary>
	public bool HasUnitDefinition(int unitCode) {
		return unitDefinitions.ContainsKey(unitCode);
	}

	public UnitDefinition GetUnitDefinition(int unitCode) {
		UnitDefinition unit;
		if (unitDefinitions.TryGetValue(unitCode, out unit)) {
			return unit;
		}
		throw new Exception("No unit for code " + unitCode);
	}

	public IList<UnitDefinition> GetUnitDefinitionsByTag(string tag) {
		return unitsByTag.Get(tag);
	}

	public IEnumerable<UnitDefinition> GetUnitsDefinitions() {
		return unitDefinitions.Values;
	}

	public bool HasSpellDefinition(int spellCode) {
		return spellDefinitions.ContainsKey(spellCode);
	}

	public SpellDefinition GetSpellDefinition(int spellCode) {
		SpellDefinition spell;
		if (spellDefinitions.TryGetValue(spellCode, out spell)) {
			return spell;
		}
		throw new Exception("No spell for code " + spellCode);
	}

	public IEnumerable<SpellDefinition> GetSpellsDefinitions() {
		return spellDefinitions.Values;
	}

	public bool HasEquipmentDefinition(int equipmentCode) {
		return equipmentDefinitions.ContainsKey(equipmentCode);
	}

	public EquipmentDefinition GetEquipmentDefinition(int equipmentCode) {
		EquipmentDefinition equipment;
		if (equipmentDefinitions.TryGetValue(equipmentCode, out equipment)) {
			return equipment;
		}
		throw new Exception("No equipment for code " + equipmentCode);
	}

	public IEnumerable<EquipmentDefinition> GetEquipmentDefinitions() {
		return equipmentDefinitions.Values;
	}

	public IList<EquipmentDefinition> GetEquipmentDefinitionsByType(EquipmentType type) {
		return equipmentsByType.Get(type);
	}

	public IList<EquipmentDefinition> GetEquipmentDefinitionsByTag(string tag) {
		return equipmentsByTag.Get(tag);
	}

	public IEnumerable<WeatherDefinition> GetWeatherDefinitions() {
		return weatherDefinitions.Values;
	}

	public WeatherDefinition GetWeatherDefinition(int weatherCode) {
		WeatherDefinition weather;
		if (weatherDefinitions.TryGetValue(weatherCode, out weather)) {
			return weather;
		}
		throw new Exception("No weather for code " + weatherCode);
	}

	/// <summary>
	/// How a power between two thresholds resolves is up to RangeDictionary.Get.
	/// </summary>
	public int GetArmyLevelByPower(int armyPower) {
			return armyLevels.Get(armyPower);
	}

	/// <summary>
	/// A null input gives an empty list. Each code becomes a separate Equipment with a count of 1,
	/// so duplicate codes give duplicate entries. An unknown code throws and the partial list is
	/// discarded.
	/// </summary>
	public List<Equipment> GetEquipments(IEnumerable<int> codes) {
		if (codes == null) return new List<Equipment>();

		List<Equipment> results = new List<Equipment>();
		foreach (int code in codes) {
			results.Add(new Equipment(GetEquipmentDefinition(code), 1));
		}
		return results;
	}
}
}
