/*
 * Wraps a code-keyed map of unit level definitions. Lookup by an unknown code throws instead of
 * returning null.
 */
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Units.Definitions;
using System.Collections.Generic;
using System;

namespace Calnorex.Game.Settings.Units {
public class UnitLevelSettings : ISettings {
	private Dictionary<string, UnitLevelDefinition> definitions;

	public UnitLevelSettings(Dictionary<string, UnitLevelDefinition> definitions) {
		this.definitions = definitions;
	}

	public IEnumerable<UnitLevelDefinition> GetDefinitions() {
		return definitions.Values;
	}

	public UnitLevelDefinition GetDefinition(string code) {
		UnitLevelDefinition def;
		// A null code makes TryGetValue throw ArgumentNullException before the custom message is
		// reached.
		if (definitions.TryGetValue(code, out def)) {
			return def;
		}
		throw new Exception("No unit level definition with code " + code);
	}
}
}
