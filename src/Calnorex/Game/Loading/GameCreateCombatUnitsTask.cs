/*
 * Creates one side's combat squads from the first wave of its team definition, one unit per frame.
 * The constructor looks up dependencies by name from Context and SettingsModel, so those objects
 * must be registered before the task is built. The shogun unit, recognised by its code, goes
 * through a shogun-specific CombatManager call, and every other unit goes through AddSquad. On the
 * user's own side outside test-fight mode, equipment comes from the player's hero and rune
 * facades. Otherwise it comes from the unit definition.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Loading
{
    public class GameCreateCombatUnitsTask : BaseLoadingTask
    {
        private CombatManager combatManager;
        private HeroFacade heroFacade;
        private RunesFacade runesFacade;
        private UnitSettings unitSettings;

        private UnitTeam side;
        private Team color;
        private bool ignoreStock;

        private TeamDefinition teamDefinition;

        public GameCreateCombatUnitsTask(UnitTeam side, Team color, bool ignoreStock) : base(1f)
        {
            this.side = side;
            this.color = color;
            this.ignoreStock = ignoreStock;

            combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
            heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
            runesFacade = Context.Instance.GetObject<RunesFacade>("runesFacade");
            unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

            // Any side other than Attacker selects the defender's team definition.
            teamDefinition = (side == UnitTeam.Attacker ? combatManager.Attacker.Team : combatManager.Defender.Team);
        }

        public override IEnumerator Update()
        {
            int waveIndex = 0;
            // Only wave 0 is built. Ordering by Code fixes the creation order no matter how the
            // definition lists its units.
            foreach (TeamUnitDefinition teamUnitDef in teamDefinition.Waves[waveIndex].Units.OrderBy(x => x.Code))
            {
                if (teamUnitDef.Code == unitSettings.ShogunDefinition.Code)
                {
                    // The player's own shogun is added from the user's data with only its slot;
                    // every other shogun gets its level and equipment passed explicitly.
                    if (side == combatManager.User.Side && !combatManager.IsTestFightMode)
                    {
                        combatManager.AddUserShogunSquad(false, false, teamUnitDef.Slot);
                    }
                    else
                    {
                        int shogunLevel = 1;
                        IEnumerable<int> equipmentCodes = new List<int>();
                        if (side == combatManager.User.Side && !combatManager.IsTestFightMode)
                        {
                            shogunLevel = heroFacade.GetCurrentLevel();
                            equipmentCodes = heroFacade.GetEquippedItems();
                        }
                        else
                        {
                            shogunLevel = teamUnitDef.Level;
                            equipmentCodes = teamUnitDef.Equipments;
                        }

                        var equipments = new List<Equipment>();
                        // Null codes leave the list empty, so the shogun is created with no
                        // equipment.
                        if (equipmentCodes != null)
                        {
                            equipments = unitSettings.GetEquipments(equipmentCodes);
                        }

                        combatManager.AddShogunSquad(shogunLevel, side, equipments, teamUnitDef.Customization, true, false, waveIndex, teamUnitDef.Slot, teamUnitDef.Id);
                    }
                }
                else
                {
                    IEnumerable<int> equipmentCodes = new List<int>();
                    // For the player's units, equipped runes are looked up by each unit's code.
                    if (side == combatManager.User.Side && !combatManager.IsTestFightMode)
                    {
                        equipmentCodes = runesFacade.GetEquippedRuneCodes(teamUnitDef.Code);
                    }
                    else
                    {
                        equipmentCodes = teamUnitDef.Equipments;
                    }

                    // As with the shogun, null codes result in an empty equipment list.
                    var equipments = new List<Equipment>();
                    if (equipmentCodes != null)
                    {
                        equipments = unitSettings.GetEquipments(equipmentCodes);
                    }

                    // The constructor's color and ignoreStock apply to every regular squad; the
                    // shogun calls do not receive them.
                    combatManager.AddSquad(teamUnitDef, side, equipments, color, ignoreStock, false, waveIndex);
                }
                // Yielding after each unit spreads squad creation over frames, one unit per frame.
                yield return null;
            }
        }
    }
}
