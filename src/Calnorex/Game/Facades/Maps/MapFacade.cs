using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Counters;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Game.Daos.Counters;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Results;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Services.Combat;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.Maps;
using Calnorex.Game.Settings.Maps;

namespace Calnorex.Game.Facades.Maps
{
    /// <summary>
    /// What the views ask of the maps: how many territories and missions there are and the player
    /// owns, the state of each mission, what fighting for one costs and gives, and the snapshots
    /// the map world shows.
    /// </summary>
    public class MapFacade : BaseFacade
    {
        /// <summary>
        /// The counter of the territories the player has conquered.
        /// </summary>
        public const int ConqueredTerritoriesCounter = 5012;

        [Inject]
        private IMapService MapService { get; set; }

        [Inject]
        private IGameCommandService CommandService { get; set; }

        [Inject]
        private ICombatService CombatService { get; set; }

        private GameItemFacade ItemFacade { get; set; }

        private GameCommandFacade CommandFacade { get; set; }

        private ICounterService CounterService { get; set; }

        private IGameCounterDao CounterDao { get; set; }

        private ILockService LockService { get; set; }

        private ITradeService TradeService { get; set; }

        private MapSettings Settings
        {
            get { return SettingsModel.Instance.GetSettings<MapSettings>(); }
        }

        /// <summary>
        /// The snapshot the map showed last; null until the map has been shown.
        /// </summary>
        public MapSnapshot LastSnapshot { get; set; }

        #region Counts

        public int GetOwnedTerritoriesCount()
        {
            return CounterService.GetValue(ConqueredTerritoriesCounter);
        }

        /// <summary>
        /// The territories another local user of the device has conquered.
        /// </summary>
        public int GetOwnedTerritoriesCount(long userId)
        {
            Counter counter = CounterDao.Get(userId, ConqueredTerritoriesCounter);
            return counter != null ? counter.Value : 0;
        }

        public int GetTotalTerritories(int mapCode)
        {
            return GetTerritories(mapCode).Count();
        }

        public int GetMainMapTotalTerritories()
        {
            return GetTotalTerritories(MapSettings.MainMapCode);
        }

        public int GetTotalMissions(int mapCode)
        {
            return GetMissions(mapCode).Count();
        }

        public int GetOwnedMissionsCount(int mapCode)
        {
            return GetMissions(mapCode).Count(mission => MapService.IsMissionOwned(mission.Code));
        }

        #endregion

        #region Missions

        public bool IsMissionOwned(int code)
        {
            return MapService.IsMissionOwned(code);
        }

        public bool IsMissionBlocked(int code)
        {
            return MapService.IsMissionBlocked(code);
        }

        /// <summary>
        /// Whether the mission shows on the map: its lock is open and it has been discovered.
        /// </summary>
        public bool IsMissionVisible(int code)
        {
            return LockService.CheckLock(Settings.GetMission(code).VisibilityLock)
                && GetMissionState(code) != ItemStates.Hidden;
        }

        public bool IsTowerUnderAttack(int code)
        {
            return MapService.IsTowerUnderAttack(code);
        }

        public bool IsTowerWaitingAttack(int code)
        {
            return MapService.IsTowerWaitingAttack(code);
        }

        public bool IsTowerLost(int code)
        {
            return MapService.IsTowerLost(code);
        }

        /// <summary>
        /// Whether a tower of the main map is under attack.
        /// </summary>
        public bool HasTowersInDanger()
        {
            return GetMissions(MapSettings.MainMapCode).Any(mission => mission.Type.Defensible && MapService.IsTowerUnderAttack(mission.Code));
        }

        /// <summary>
        /// The seconds before an attacked tower falls, or before a tower is attacked; 0 when
        /// neither.
        /// </summary>
        public float GetTowerRemainingSeconds(int code)
        {
            TimeSpan? left = MapService.UnderAttackRemainingTime(code) ?? MapService.WaitingAttackRemainingTime(code);
            return left.HasValue ? (float)left.Value.TotalSeconds : 0f;
        }

        /// <summary>
        /// The mission's state name, without its suffix.
        /// </summary>
        public string GetMissionState(int code)
        {
            return ItemFacade.GetCurrentBaseStateName(Settings.GetMission(code).ItemId);
        }

        /// <summary>
        /// The rewards of that kind the mission gives when it is conquered.
        /// </summary>
        public List<T> GetConquerRewards<T>(int missionCode) where T : ITradeValue
        {
            IStateActionDefinition conquer;
            ItemFacade.GetStateActionsByCode(missionCode, ItemStates.Enemy).TryGetValue(ItemActions.Conquer, out conquer);
            return conquer != null && conquer.Reward != null ? TradeService.GetTradeValues<T>(conquer.Reward).ToList() : new List<T>();
        }

        /// <summary>
        /// What winning the combat for the mission gives, as it stands now; nothing when lost.
        /// </summary>
        public List<ItemInfo> GetCombatRewardInfos(int missionCode, CombatResult result)
        {
            if (result != CombatResult.WON)
            {
                return new List<ItemInfo>();
            }
            string state = GetMissionState(missionCode);
            string action = HasAction(missionCode, ItemActions.Conquer) ? ItemActions.Conquer : ItemActions.Win;
            return ItemFacade.GetItemRewards(missionCode, state, action);
        }

        /// <summary>
        /// What fighting for the mission costs, as it stands now.
        /// </summary>
        public List<ItemInfo> GetCombatCostInfos(int missionCode, IOperationContext context)
        {
            return GetActionCosts(missionCode, ItemActions.BuyCombat, context);
        }

        /// <summary>
        /// The enemy army the mission is fought against, as far as it is known before the combat
        /// is set up.
        /// </summary>
        public EnemyArmy GetExpectedEnemyArmy(int missionCode)
        {
            return CombatService.GetExpectedEnemyArmy(missionCode);
        }

        /// <summary>
        /// What paying off the attack on a tower costs.
        /// </summary>
        public List<ItemInfo> GetAmbushCostInfos(int missionCode)
        {
            return GetActionCosts(missionCode, ItemActions.Ambush, new BasicOperationContext());
        }

        /// <summary>
        /// Pays off the attack on a tower, when the player can pay it.
        /// </summary>
        public BuyMissionResult TryBuyMission(int missionCode)
        {
            ICanDoItResult canBuy = ItemFacade.CanInteract(Settings.GetMission(missionCode).ItemId, ItemActions.Ambush);
            if (!canBuy.Success)
            {
                // What it costs and the user lacks goes to the alerts, which pay it off once got.
                if (canBuy is InsufficientStockResult || canBuy is InsufficientStatsResult)
                {
                    CommandFacade.NotifyMissingRequirements(canBuy, new GenericPostponementCommandDelegate(delegate { TryBuyMission(missionCode); }, null));
                }
                return new BuyMissionResult(canBuy);
            }
            return new BuyMissionResult(CommandService.BuyMission(missionCode));
        }

        #endregion

        #region Snapshots

        /// <summary>
        /// How the main map stands now.
        /// </summary>
        public MapSnapshot GetSnapshot()
        {
            MapDefinition map = Settings.GetMap(MapSettings.MainMapCode);
            var territories = new List<int>();
            foreach (ContinentDefinition continent in map.GetContinents())
            {
                if (!LockService.CheckLock(continent.VisibilityLock))
                {
                    continue;
                }
                foreach (TerritoryDefinition territory in continent.GetTerritories())
                {
                    if (LockService.CheckLock(territory.VisibilityLock))
                        territories.Add(territory.Code);
                }
            }
            var seaRoutes = map.GetSeaRoutes().Where(route => LockService.CheckLock(route.VisibilityLock)).Select(route => route.Code);
            var states = new Dictionary<int, string>();
            foreach (MissionDefinition mission in GetMissions(MapSettings.MainMapCode))
            {
                states[mission.Code] = GetMissionState(mission.Code);
            }
            return new MapSnapshot(territories, seaRoutes, states);
        }

        /// <summary>
        /// What changed on the main map from one snapshot to the other.
        /// </summary>
        public MapVariation GetVariation(MapSnapshot from, MapSnapshot to)
        {
            MapDefinition map = Settings.GetMap(MapSettings.MainMapCode);
            return new MapVariation(from, to, GetTerritories(map.Code).Select(territory => territory.Code),
                map.GetSeaRoutes().Select(route => route.Code));
        }

        #endregion

        #region Auxiliar methods

        private IEnumerable<TerritoryDefinition> GetTerritories(int mapCode)
        {
            return Settings.GetMap(mapCode).GetContinents().SelectMany(continent => continent.GetTerritories());
        }

        private IEnumerable<MissionDefinition> GetMissions(int mapCode)
        {
            MapDefinition map = Settings.GetMap(mapCode);
            return GetTerritories(mapCode).SelectMany(territory => territory.GetMissions())
                .Concat(map.GetSeaRoutes().SelectMany(route => route.GetMissions()));
        }

        private bool HasAction(int missionCode, string action)
        {
            return ItemFacade.HasActionState(Settings.GetMission(missionCode).ItemId, action);
        }

        private List<ItemInfo> GetActionCosts(int missionCode, string action, IOperationContext context)
        {
            return ItemFacade.GetItemCosts(missionCode, GetMissionState(missionCode), action, context);
        }

        #endregion
    }
}
