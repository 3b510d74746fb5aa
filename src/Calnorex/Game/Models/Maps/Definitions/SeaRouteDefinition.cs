using System.Collections.Generic;
using Calnorex.Commons.Models.Locks;

namespace Calnorex.Game.Models.Maps.Definitions
{
    /// <summary>
    /// A sea route of a map and its missions keyed by code, with its locks and chest like a
    /// continent's.
    /// </summary>
    public class SeaRouteDefinition
    {
        private Dictionary<int, MissionDefinition> missions = new Dictionary<int, MissionDefinition>();

        public SeaRouteDefinition(int code, string name)
        {
            this.Code = code;
            this.Name = name;
        }

        public int Code { get; private set; }
        public string Name { get; private set; }
        public MapDefinition Map { get; set; }
        public ChestConstraint ChestConstraint { get; set; }
        public Lock SealLock { get; set; }
        public Lock VisibilityLock { get; set; }

        /// <summary>
        /// Throws on a duplicate code. Also links the mission back to this route.
        /// </summary>
        public void AddMission(MissionDefinition mission)
        {
            this.missions.Add(mission.Code, mission);
            mission.SeaRoute = this;
        }

        public IEnumerable<MissionDefinition> GetMissions()
        {
            return missions.Values;
        }
    }
}
