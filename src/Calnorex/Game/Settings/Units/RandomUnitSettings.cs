/*
 * Keeps one random-unit definition per rarity and hands it out, optionally narrowed by tags.
 * Filtering builds a new definition holding only the weighted entries whose tags include every
 * requested tag. The stored definition is not changed.
 */
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units.Definitions;
using System.Collections.Generic;
using System;

namespace Calnorex.Game.Settings.Units {
public class RandomUnitSettings : ISettings {
	private Dictionary<RarityCategory, RandomUnitDefinition> definitions;

	public RandomUnitSettings(Dictionary<RarityCategory, RandomUnitDefinition> definitions) {
		this.definitions = definitions;
	}

	public IEnumerable<RandomUnitDefinition> GetRandomUnitDefinitions() {
		return definitions.Values;
	}

	public bool ExistsRandomUnitDefinition(RarityCategory rarity) {
		return definitions.ContainsKey(rarity);
	}

	public RandomUnitDefinition GetRandomUnitDefinition(RarityCategory rarity) {
		return GetRandomUnitDefinition(rarity, null);
	}

	public RandomUnitDefinition GetRandomUnitDefinition(RarityCategory rarity, HashSet<string> tags) {
		RandomUnitDefinition randomUnitDef;
		if (definitions.TryGetValue(rarity, out randomUnitDef)) {
			// Null or empty tags return the stored instance itself, so changes made by the caller
			// affect the settings.
			if (tags == null || tags.Count == 0) {
				return randomUnitDef;
			}
			RandomUnitDefinition filteredDef = new RandomUnitDefinition();
			foreach (WeightedUnitDefinition weightedDef in randomUnitDef.GetWeightedUnits()) {
				// IsSubsetOf requires all requested tags to be present: asking for {"melee"} keeps
				// an entry tagged {"melee","fast"}. The filtered result may end up with no
				// entries.
				if (tags.IsSubsetOf(weightedDef.Tags)) {
					filteredDef.AddWeightedUnit(weightedDef);
				}
			}
			return filteredDef;
		}
		// An unknown rarity throws; check ExistsRandomUnitDefinition first if absence is expected.
		throw new Exception("There is no random unit definition for the rarity " + rarity);
	}

}
}
