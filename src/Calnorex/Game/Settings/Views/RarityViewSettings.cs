/*
 * Maps rarity categories to view definitions. String ids are first converted through
 * RarityCategory.GetById.
 */
using Calnorex.Commons.Settings;
using Calnorex.Game.Models;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Rarities;
using Calnorex.Game.Models.Units.Definitions;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Views {
public class RarityViewSettings : ISettings {
	private Dictionary<RarityCategory, RarityViewDefinition> rarities;

	public RarityViewSettings(Dictionary<RarityCategory, RarityViewDefinition> rarities) {
		this.rarities = rarities;
	}

	public RarityViewDefinition GetRarityView(string categoryId) {
		return GetRarityView(RarityCategory.GetById(categoryId));
	}
	
	public RarityViewDefinition GetRarityView(RarityCategory category) {
		// The indexer throws KeyNotFoundException for a category with no view, rather than
		// returning null.
		return rarities[category];
	}

}
}
