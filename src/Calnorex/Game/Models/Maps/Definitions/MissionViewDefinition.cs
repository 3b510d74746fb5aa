/*
 * Builds the display data for one mission on the map. The constructor stores position and location
 * codes and derives both a view category and an icon name from the controller name. The two
 * lookups are separate switches that do not cover the same names, so a controller can fall to the
 * default in one and not the other; ShogunMissionController, for instance, is shown as a camp with
 * the missionShogun icon. Unrecognised or null controller names give camp and missionBasecamp.
 */
namespace Calnorex.Game.Models.Maps.Definitions {
    public class MissionViewDefinition {

        public MissionViewDefinition(int code, string controller, bool disabled, int continentCode, int territoryCode, int seaRouteCode, int x, int y) {
            Code = code;
            Controller = controller;
            Disabled = disabled;
            ContinentCode = continentCode;
            TerritoryCode = territoryCode;
            SeaRouteCode = seaRouteCode;
            // Controller must already be set here, since both derived values are read from it;
            // calling these two before that assignment would give camp and missionBasecamp for
            // every mission.
            ViewType = GetMissionType();
            Icon = GetMissionIcon();
            X = x;
            Y = y;
        }

        public enum MissionViewType {
            levelUp, producer, castle, reward, tower, ship, camp, dungeon
        }

        public int Code { get; private set; }
        public int ContinentCode { get; private set; }
        public int TerritoryCode { get; private set; }
        public int SeaRouteCode { get; private set; }
        public bool Disabled { get; private set; }
        public string Controller { get; private set; }
        public MissionViewType ViewType { get; private set; }
        public string Icon { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }

        /// <summary>
        /// FinalCastle and Castle controllers share the castle view, and both the BattleShip and
        /// Ship controllers map to ship.
        /// </summary>
        private MissionViewType GetMissionType() {
            switch (Controller)
            {
                case "LevelUpMissionController":
                    return MissionViewType.levelUp;
                case "ProducerMissionController":
                    return MissionViewType.producer;
                case "FinalCastleMissionController":
                case "CastleMissionController":
                    return MissionViewType.castle;
                case "RewardMissionController":
                    return MissionViewType.reward;
                case "TowerMissionController":
                    return MissionViewType.tower;
                case "BattleShipMissionController":
                    return MissionViewType.ship;
                case "ShipMissionController":
                    return MissionViewType.ship;
                case "DungeonMissionController":
                    return MissionViewType.dungeon;
                default:
                    return MissionViewType.camp;
            }
        }

        /// <summary>
        /// CastleResourceMissionController has an icon case but no view-type case, so it is drawn
        /// with missionResource while its ViewType stays camp.
        /// </summary>
        private string GetMissionIcon()
        {
            switch (Controller)
            {
                case "LevelUpMissionController":
                    return "missionNewUnit";
                case "ProducerMissionController":
                    return "missionResource";
                case "CastleResourceMissionController":
                    return "missionResource";
                case "RewardMissionController":
                    return "mission";
                case "TowerMissionController":
                    return "mapTower";
                case "ShogunMissionController":
                    return "missionShogun";
                case "BattleShipMissionController":
                    return "missionNaval";
                case "ShipMissionController":
                    return "missionNaval";
                case "FinalCastleMissionController":
                case "CastleMissionController":
                    return "mapCastle";
                case "DungeonMissionController":
                    return "dungeon";
                default:
                    return "missionBasecamp";
            }
        }

    }

}
