using Calnorex.Commons.Facades;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Combat;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Facades.Combat
{
    /// <summary>
    /// The test fight mode: with the switch "test.fightMode" on, the game starts straight into the
    /// custom combat "testFightMode" and quits when it ends. The local properties "fightMode.userTeam",
    /// "fightMode.opponentTeam", "fightMode.speed", "fightMode.autoCombat" and "fightMode.seed"
    /// choose the fight; the teams default to the custom combat's.
    /// </summary>
    public class FightModeFacade : BaseFacade
    {
        public const string CombatName = "testFightMode";

        private ISwitchService SwitchService { get; set; }

        private RandomService CombatRandomService { get; set; }

        public bool IsModeEnabled()
        {
            return SwitchService.IsEnabled("test.fightMode");
        }

        /// <summary>
        /// The combat speed, or null for the default.
        /// </summary>
        public float? FightSpeed
        {
            get { return LocalProperties.GetFloatProperty("fightMode.speed"); }
        }

        /// <summary>
        /// Whether the user's side fights on its own, or null for the default.
        /// </summary>
        public bool? AutoCombat
        {
            get
            {
                string value = LocalProperties.GetStringProperty("fightMode.autoCombat");
                return value == null ? (bool?)null : bool.Parse(value);
            }
        }

        public TeamDefinition GetUserTeam()
        {
            return GetTeam("fightMode.userTeam", GetCombat().UserTeam);
        }

        public TeamDefinition GetOpponnetTeam()
        {
            return GetTeam("fightMode.opponentTeam", GetCombat().OpponentTeam);
        }

        /// <summary>
        /// Starts the combat's random draws again from the fight's seed, 0 when none is set, so
        /// the same fight plays out the same way.
        /// </summary>
        public void ResetSeed()
        {
            int? seed = LocalProperties.GetIntProperty("fightMode.seed");
            CombatRandomService.SeedGenerator = new FixedSeedGenerator(seed ?? 0);
            CombatRandomService.GenerateSeed();
        }

        private static CustomCombatDefinition GetCombat()
        {
            return SettingsModel.Instance.GetSettings<CustomCombatSettings>().GetCustomCombat(CombatName);
        }

        private static TeamDefinition GetTeam(string property, string defaultName)
        {
            string name = LocalProperties.GetStringProperty(property) ?? defaultName;
            return SettingsModel.Instance.GetSettings<TeamSettings>().GetTeamDefinition(name);
        }
    }
}
