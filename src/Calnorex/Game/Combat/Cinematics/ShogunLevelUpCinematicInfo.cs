using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Combat.Cinematics {
	/// <summary>
	/// Data for the hero level-up screen, built from the hero state when it is created.
	/// </summary>
	public class ShogunLevelUpCinematicInfo : CinematicInfo  {
	    public int NewLevel { get; private set; }
        public Unit OldLevelUnit { get; private set; }
        public Unit NewLevelUnit { get; private set; }
        public List<EquipmentDefinition> UnlockedEquipments { get; private set; } 

		/// <summary>
		/// The base takes the path of the cinematic prefab to load.
		/// </summary>
		public ShogunLevelUpCinematicInfo(int newLevel) : base("GamePrefabs/Cinematics/ShogunLevelUp") {
			NewLevel = newLevel;

			var heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
			var unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

			List<Equipment> equippedItems = heroFacade.GetEquippedEquipments();

			// The old unit uses the same equipment and customization as the new one, so the arrows
			// show only what leveling changed. Level 1 has none before it: it compares with itself,
			// as a unit's presentation does.
            NewLevelUnit = new Unit(unitSettings.ShogunDefinition, NewLevel, UnitTeam.Attacker, equippedItems, heroFacade.GetCustomizationInfo());
			OldLevelUnit = NewLevel != 1 ? new Unit(unitSettings.ShogunDefinition, NewLevel - 1,UnitTeam.Attacker, equippedItems, heroFacade.GetCustomizationInfo()) : NewLevelUnit;

			// The false argument is passed as it stands; what it filters is decided by the facade.
			UnlockedEquipments = heroFacade.GetEquipmentsByLevel(NewLevel, false);
		}
	}
}
