using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.States;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils;
using Calnorex.Game.Events.Maps;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Capabilities.Maps;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;
using log4net;

namespace Calnorex.Game.Services.Maps
{
    /// <summary>
    /// Each mission of the maps is an item of the rack whose states tell where it stands: Hidden,
    /// EnemyBlocked and Enemy before it is won; Own (ReadyOwn while it has something to collect)
    /// after; a tower that is won may be attacked, and goes through WaitingAttack and UnderAttack
    /// to PendingLose, until the player reads that it is lost ("lose" gives it back to the enemy).
    /// The service moves missions through these states with the actions of their items, and tells
    /// every change as a ChangeMissionEventArgs.
    /// </summary>
    public class MapService : IMapService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MapService));

        /// <summary>
        /// The key under which WinMission leaves the rewards of the win in the context.
        /// </summary>
        public const string RewardKey = "reward";

        protected IItemService RackService { get; set; }

        protected IStateService StateService { get; set; }

        protected ICounterService CounterService { get; set; }

        protected BasicEventManager EventManager { get; set; }

        private MapSettings Settings
        {
            get { return SettingsModel.Instance.GetSettings<MapSettings>(); }
        }

        /// <summary>
        /// Hears the state changes of items, to tell those of missions.
        /// </summary>
        public void Init()
        {
            EventManager.AddHandler<ChangeStateEventArgs>(OnChangeState);
        }

        #region Queries

        public Item GetMissionItem(int code)
        {
            MissionDefinition mission = Settings.GetMission(code);
            Item item = RackService.GetItem(mission.ItemId);
            if (item == null)
            {
                throw new InvalidOperationException("No item " + mission.ItemId + " for mission " + code);
            }
            return StateService.UpdateToCurrentState(item);
        }

        /// <summary>
        /// A continent is owned once the main territory of it is.
        /// </summary>
        public bool IsContinentOwned(int code)
        {
            ContinentDefinition continent = Settings.GetContinent(code);
            return continent.MainTerritory != null && IsTerritoryOwned(continent.MainTerritory.Code);
        }

        /// <summary>
        /// A sea route is owned once every mission on it is.
        /// </summary>
        public bool IsSeaRouteOwned(int code)
        {
            foreach (MissionDefinition mission in Settings.GetSeaRoute(code).GetMissions())
            {
                if (!IsMissionOwned(mission.Code))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A territory is owned once its main mission is.
        /// </summary>
        public bool IsTerritoryOwned(int code)
        {
            TerritoryDefinition territory = Settings.GetTerritory(code);
            return territory.MainMission != null && IsMissionOwned(territory.MainMission.Code);
        }

        /// <summary>
        /// Won, and not yet read as lost: owned, with something to collect, or attacked.
        /// </summary>
        public bool IsMissionOwned(int code)
        {
            switch (GetStateName(code))
            {
                case ItemStates.Own:
                case ItemStates.ReadyOwn:
                case ItemStates.AttackableOwn:
                case ItemStates.WaitingAttack:
                case ItemStates.UnderAttack:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsMissionBlocked(int code)
        {
            return GetStateName(code) == ItemStates.EnemyBlocked;
        }

        public bool IsTowerWaitingAttack(int code)
        {
            return GetStateName(code) == ItemStates.WaitingAttack;
        }

        public bool IsTowerUnderAttack(int code)
        {
            return GetStateName(code) == ItemStates.UnderAttack;
        }

        public bool IsTowerLost(int code)
        {
            return GetStateName(code) == ItemStates.PendingLose;
        }

        public TimeSpan? WaitingAttackRemainingTime(int code)
        {
            return GetRemainingTime(code, ItemStates.WaitingAttack);
        }

        public TimeSpan? UnderAttackRemainingTime(int code)
        {
            return GetRemainingTime(code, ItemStates.UnderAttack);
        }

        public TimeSpan? HiddenRemainingTime(int code)
        {
            return GetRemainingTime(code, ItemStates.Hidden);
        }

        #endregion

        #region Operations

        public void DiscoverMission(int code)
        {
            PerformIfCan(code, ItemActions.Discover, new BasicOperationContext());
        }

        public void LeaveMission(int code)
        {
            PerformIfCan(code, "leave", new BasicOperationContext());
        }

        /// <summary>
        /// Pays what the fight costs where the mission's state asks for it.
        /// </summary>
        public void FightMission(int code, IOperationContext context)
        {
            PerformIfCan(code, ItemActions.BuyCombat, context);
        }

        /// <summary>
        /// Pays off the attack on a tower ("ambush"), so it stays the player's with no fight.
        /// </summary>
        public void BuyMission(int code)
        {
            Perform(code, ItemActions.Ambush, new BasicOperationContext());
        }

        /// <summary>
        /// Conquers an enemy mission, or keeps an attacked tower; what that gives goes into the
        /// context under RewardKey.
        /// </summary>
        public void WinMission(int code, IOperationContext context)
        {
            if (!PerformIfCan(code, ItemActions.Conquer, context))
            {
                Perform(code, ItemActions.Win, context);
            }
            List<ITradeValue> rewards = context.Get<List<ITradeValue>>(Calnorex.Commons.Services.States.StateService.RewardsKey);
            context.Put(RewardKey, rewards ?? new List<ITradeValue>());
        }

        /// <summary>
        /// A tower under attack that loses its defense is lost; an enemy mission lost stays as it
        /// is.
        /// </summary>
        public void LoseMission(int code)
        {
            PerformIfCan(code, ItemActions.Lose, new BasicOperationContext());
        }

        /// <summary>
        /// Sends the next wave of attacks on the towers of the continent: the wave's number of
        /// towers (its index kept in the continent's counter), less those already attacked, at
        /// most the continent's maximum, taken from the owned towers in code order.
        /// </summary>
        public void ScheduleNextAttacks(int code)
        {
            ContinentDefinition continent = Settings.GetContinent(code);
            if (continent.MaxAttacks <= 0)
            {
                return;
            }
            var towers = new List<MissionDefinition>();
            int attacked = 0;
            foreach (TerritoryDefinition territory in continent.GetTerritories())
            {
                foreach (MissionDefinition mission in territory.GetMissions())
                {
                    if (!mission.Type.Defensible)
                    {
                        continue;
                    }
                    if (IsTowerWaitingAttack(mission.Code) || IsTowerUnderAttack(mission.Code))
                    {
                        attacked++;
                    }
                    else if (CanPerform(GetMissionItem(mission.Code), ItemActions.PrepareAttack))
                    {
                        towers.Add(mission);
                    }
                }
            }
            int wave = GetWaveSize(continent);
            towers.Sort((a, b) => a.Code.CompareTo(b.Code));
            for (int i = 0; i < towers.Count && attacked < Math.Min(wave, continent.MaxAttacks); i++, attacked++)
            {
                Perform(towers[i].Code, ItemActions.PrepareAttack, new BasicOperationContext());
            }
        }

        #endregion

        #region Events

        private void OnChangeState(object sender, ChangeStateEventArgs args)
        {
            IMissionState missionState = args.Item.GetCapability<IMissionState>();
            if (missionState != null)
            {
                EventManager.Dispatch(this, new ChangeMissionEventArgs(missionState.Definition,
                    args.OldState != null ? args.OldState.Name : null, args.NewState.Name));
            }
        }

        #endregion

        #region Auxiliar methods

        /// <summary>
        /// The state's name without its suffix ("Own-2" reads "Own").
        /// </summary>
        private string GetStateName(int code)
        {
            return GetStateName(GetMissionItem(code).GetCapability<IStateful>());
        }

        private static string GetStateName(IStateful stateful)
        {
            string name;
            ItemStates.TryGetStatePrefix(stateful.LastKnownState.Name, out name);
            return name;
        }

        /// <summary>
        /// The time left before the mission leaves the state by itself, when it is in that state.
        /// </summary>
        private TimeSpan? GetRemainingTime(int code, string stateName)
        {
            Item item = GetMissionItem(code);
            IStateful stateful = item.GetCapability<IStateful>();
            if (GetStateName(stateful) != stateName)
            {
                return null;
            }
            int seconds = StateService.GetTransitionTime(item.Definition, stateful.LastKnownState.Name);
            TimeSpan left = stateful.Since.AddSeconds(seconds) - DateTimeHelper.Current();
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }

        private int GetWaveSize(ContinentDefinition continent)
        {
            if (continent.AttackWaves == null || continent.AttackWaves.Length == 0)
            {
                return continent.MaxAttacks;
            }
            int index = CounterService.GetValue(continent.WaveIndexCode);
            CounterService.Add(continent.WaveIndexCode, 1);
            return continent.AttackWaves[Math.Min(index, continent.AttackWaves.Length - 1)];
        }

        private static bool CanPerform(Item item, string action)
        {
            IStateful stateful = item.GetCapability<IStateful>();
            return stateful != null && stateful.LastKnownState.HasAction(action);
        }

        private bool PerformIfCan(int code, string action, IOperationContext context)
        {
            if (!CanPerform(GetMissionItem(code), action))
            {
                return false;
            }
            Perform(code, action, context);
            return true;
        }

        private void Perform(int code, string action, IOperationContext context)
        {
            log.DebugFormat("Mission {0}: {1}", code, action);
            StateService.PerformAction(GetMissionItem(code), action, context);
        }

        #endregion
    }
}
