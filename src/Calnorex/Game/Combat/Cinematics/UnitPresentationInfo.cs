/*
 * Builds the data the unit presentation cinematic reads when a unit is unlocked or leveled: its
 * view definition, a Unit at the new level, a Unit at the level below, and the special skill that
 * unlocks at the new level, if any. Both units are built with no equipment and empty
 * customization, so any stat difference between them comes from the level alone.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.UI.Parts.Cards.Decorators;

namespace Calnorex.Game.Combat.Cinematics {
	
	public class UnitPresentationInfo : CinematicInfo {
		public int UnitCode { get; private set; }
		public int NewLevel { get; private set; }
		public ViewDefinition ViewDefinition { get; private set; }
        public Unit OldLevelUnit { get; private set; }
        public Unit NewLevelUnit { get; private set; }
        public UnitSpecialSkillInfo NewSkill { get; private set; }

		public UnitPresentationInfo(int unitCode, int unitLevel) : base("GamePrefabs/Cinematics/UnitPresentation") {
			UnitCode = unitCode;
			NewLevel = unitLevel;

			var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
			ViewDefinition = viewSettings.GetViewDefinition(UnitCode);

			var unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
			var unitDef = unitSettings.GetUnitDefinition(unitCode);

			NewLevelUnit = new Unit(unitDef, NewLevel, UnitTeam.Attacker, new List<Equipment>(), CustomizationInfo.Empty());
			// At level 1 both properties hold the same instance, so every old and new stat
			// compares equal and no improvement arrow is shown.
			OldLevelUnit = NewLevel != 1 ? new Unit(unitDef, NewLevel-1, UnitTeam.Attacker, new List<Equipment>(), CustomizationInfo.Empty()) : NewLevelUnit;

			// Level 1 skips the search, leaving NewSkill null.
			if (NewLevel > 1) {
				var specialSkills = UnitSpecialSkillInfo.GetSpecialSkillInfos(unitDef);
				foreach (UnitSpecialSkillInfo skillInfo in specialSkills.Values) {
					// The loop has no break, so if several skills share this unlock level the last
					// one visited wins; if none matches, NewSkill stays null and the presentation
					// shows no skill.
					if (skillInfo.UnlockLevel == NewLevel) {
						NewSkill = skillInfo;
					}
				}
			}
		}
	}
}
