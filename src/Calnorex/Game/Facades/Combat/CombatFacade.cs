using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Incidents;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Incidents;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Results;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Events;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Popups;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.Units;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Facades.Combat
{
    /// <summary>
    /// Squad combat entry point for the views: the units and spells the user can take into a
    /// fight, and the set up, start and finish of a map mission with their tracking.
    /// </summary>
    public class CombatFacade : BaseFacade
    {
        #region Services

        private IGameCommandService CommandService { get; set; }

        private IUnitService UnitService { get; set; }

        private IStockService StockService { get; set; }

        private ITrackingService TrackingService { get; set; }

        private IIncidentService IncidentService { get; set; }

        #endregion

        #region Facades and managers

        private GameCommandFacade CommandFacade { get; set; }

        private GameItemFacade ItemFacade { get; set; }

        private GamePopupManager PopupManager { get; set; }

        private GameApplicationManager ApplicationManager { get; set; }

        #endregion

        #region Units and spells

        /// <summary>
        /// The units in stock, by code, the hero among them when he is ready to fight.
        /// </summary>
        public Bag<int> GetAvailableUnits()
        {
            Bag<int> units = new Bag<int>();
            foreach (UnitDefinition unitDefinition in SettingsModel.Instance.GetSettings<UnitSettings>().GetUnitsDefinitions())
            {
                int quantity = UnitService.GetQuantity(unitDefinition.Code);
                if (quantity > 0)
                {
                    units.Add(unitDefinition.Code, quantity);
                }
            }
            return units;
        }

        /// <summary>
        /// The units in stock the user can take into the given mission: every mission takes the
        /// same stock.
        /// </summary>
        public Bag<int> GetAvailableUnits(int missionCode)
        {
            return GetAvailableUnits();
        }

        /// <summary>
        /// The codes of the units the user has unlocked, in stock or not; units for the enemy only
        /// are left out.
        /// </summary>
        public List<int> GetUnlockedUnits()
        {
            List<int> codes = new List<int>();
            foreach (UnitDefinition unitDefinition in SettingsModel.Instance.GetSettings<UnitSettings>().GetUnitsDefinitions())
            {
                if (!unitDefinition.OnlyEnemy && UnitService.IsUnitUnlocked(unitDefinition.Code))
                {
                    codes.Add(unitDefinition.Code);
                }
            }
            return codes;
        }

        /// <summary>
        /// The spells in stock, by code.
        /// </summary>
        public Bag<int> GetAvailableSpells()
        {
            Bag<int> spells = new Bag<int>();
            foreach (SpellDefinition spellDefinition in SettingsModel.Instance.GetSettings<UnitSettings>().GetSpellsDefinitions())
            {
                int quantity = StockService.GetQuantity(spellDefinition.Code);
                if (quantity > 0)
                {
                    spells.Add(spellDefinition.Code, quantity);
                }
            }
            return spells;
        }

        /// <summary>
        /// The codes of the spells whose lock is open, in stock or not. The list is new on each
        /// call, so the caller may add to it.
        /// </summary>
        public List<int> GetUnlockedSpells()
        {
            List<int> codes = new List<int>();
            foreach (SpellDefinition spellDefinition in SettingsModel.Instance.GetSettings<UnitSettings>().GetSpellsDefinitions())
            {
                if (UnitService.IsUnitUnlocked(spellDefinition.Code))
                {
                    codes.Add(spellDefinition.Code);
                }
            }
            return codes;
        }

        #endregion

        #region Missions

        /// <summary>
        /// Sets up the mission: the server and the client draw the same enemy army, which the
        /// result carries. The postponement is the retry the caller offers when the set up waits
        /// on something the user must get first.
        /// </summary>
        public SetUpMissionResult TrySetUpMission(int missionCode, AbstractPostponementCommandDelegate postponement, params OperationFlag[] flags)
        {
            // What the set up costs and the user lacks goes to the alerts with the retry.
            ICanDoItResult canSetUp = ItemFacade.CanInteract(SettingsModel.Instance.GetSettings<MapSettings>().GetMission(missionCode).ItemId, ItemActions.BuyCombat, flags);
            if (canSetUp is InsufficientStockResult || canSetUp is InsufficientStatsResult)
            {
                CommandFacade.NotifyMissingRequirements(canSetUp, postponement);
                return new SetUpMissionResult(canSetUp, null);
            }
            OperationResult result = CommandService.SetUpMission(missionCode, flags);
            if (result.Success)
            {
                TrackingService.Track("combat", new Dictionary<string, object>() {
                    {"Action", "setup"},
                    {"Mission", missionCode},
                    {"Costs", CommandFacade.SummarizeUserStatTradeValues(result.Costs)}
                });
            }
            else
            {
                log.WarnFormat("Mission {0} not set up: {1} {2}", missionCode, result.ErrorCode, result.ErrorMessage);
            }
            return new SetUpMissionResult(result);
        }

        /// <summary>
        /// Starts the fight of a mission set up before with the army the user deployed.
        /// </summary>
        public void StartMission(int missionCode, UserArmy army)
        {
            OperationResult result = CommandService.StartMission(missionCode, army);
            if (!result.Success)
            {
                ShowError(result);
            }
        }

        /// <summary>
        /// Finishes the mission with the combat's outcome; the result holds the rewards under
        /// "MissionReward". A failure shows the error form, and the result is still returned.
        /// </summary>
        public OperationResult FinishMission(int missionCode, UserArmy userArmy, EnemyArmy enemyArmy, int seed, CombatResult result,
            Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> collectedUnitsIds,
            IList<int> heroVictimsUnitsIds, IList<ICombatEvent> combatEvents, OperationFlag[] flags)
        {
            OperationResult operationResult = CommandService.FinishMission(missionCode, enemyArmy, seed, result, usedSpells,
                userSurvivorUnitsIds, enemySurvivorUnitsIds, collectedUnitsIds, heroVictimsUnitsIds, combatEvents, flags);

            if (operationResult.Success)
            {
                TrackingService.Track("combat", new Dictionary<string, object>() {
                    {"Action", "finish"},
                    {"Mission", missionCode},
                    {"Result", result.ToString()},
                    {"Units", userArmy == null ? 0 : userArmy.Size},
                    {"Survivors", userSurvivorUnitsIds.Count}
                });
            }
            else
            {
                ShowError(operationResult);
            }

            return operationResult;
        }

        private void ShowError(OperationResult result)
        {
            ErrorFormPopup popup = PopupManager.Create<ErrorFormPopup>("ErrorFormPopup");
            popup.Setup(result.ErrorCode, result.ErrorMessage, ApplicationManager.ReloadApplication);
            PopupManager.Show(popup, PopupShowOption.OnTop);
        }

        #endregion

        #region Timeouts

        /// <summary>
        /// Records an attack whose view did not end in time.
        /// </summary>
        public void ViewAttackTimedOut(int? missionCode, AttackResult result, TaskStatus attackTask)
        {
            IncidentService.Save("combat_attack_timeout", () => string.Format("{0} - {1} - {2}", missionCode, result, TaskName(attackTask)),
                new IncidentStrategy(IncidentStrategies.Always));
        }

        /// <summary>
        /// Records a resurrection whose view did not end in time.
        /// </summary>
        public void ViewResurrectionTimedOut(int? missionCode, Unit unit, TaskStatus resurrectTask)
        {
            IncidentService.Save("combat_resurrection_timeout", () => string.Format("{0} - {1} - {2}", missionCode, unit, TaskName(resurrectTask)),
                new IncidentStrategy(IncidentStrategies.Always));
        }

        private static string TaskName(TaskStatus task)
        {
            TaskContainer container = task.GetTask() as TaskContainer;
            return container == null ? null : container.Name;
        }

        #endregion
    }
}
