using System.Collections.Generic;
using Calnorex.Commons.Models.Locks;

namespace Calnorex.Game.Models.Maps.Definitions
{
    /// <summary>
    /// A territory of a continent and its missions keyed by code; the mission whose type is a
    /// local main one (a castle, a tower) is the territory's main mission.
    /// </summary>
    public class TerritoryDefinition
    {
        private Dictionary<int, MissionDefinition> missions = new Dictionary<int, MissionDefinition>();

        public TerritoryDefinition(int code)
        {
            this.Code = code;
        }

        public int Code { get; private set; }
        public MissionDefinition MainMission { get; private set; }
        public ContinentDefinition Continent { get; set; }
        public Lock VisibilityLock { get; set; }

        /// <summary>
        /// Throws on a duplicate code. Also links the mission back to this territory.
        /// </summary>
        public void AddMission(MissionDefinition mission)
        {
            this.missions.Add(mission.Code, mission);
            mission.Territory = this;
            if (mission.Type.LocalMain) this.MainMission = mission;
        }

        public IEnumerable<MissionDefinition> GetMissions()
        {
            return missions.Values;
        }
    }
}
