using System.Collections.Generic;

namespace Calnorex.Game.Models.Maps
{
    /// <summary>
    /// How the map stood at one moment: the territories and sea routes the player could see, and
    /// the state of each mission (by code). The map keeps the one it last showed, to tell what
    /// changed since.
    /// </summary>
    public class MapSnapshot
    {
        private HashSet<int> visibleTerritories;
        private HashSet<int> visibleSeaRoutes;
        private Dictionary<int, string> missionStates;

        public MapSnapshot(IEnumerable<int> visibleTerritories, IEnumerable<int> visibleSeaRoutes, Dictionary<int, string> missionStates)
        {
            this.visibleTerritories = new HashSet<int>(visibleTerritories);
            this.visibleSeaRoutes = new HashSet<int>(visibleSeaRoutes);
            this.missionStates = missionStates;
        }

        public bool IsTerritoryVisible(int code)
        {
            return visibleTerritories.Contains(code);
        }

        public bool IsSeaRouteVisible(int code)
        {
            return visibleSeaRoutes.Contains(code);
        }

        /// <summary>
        /// The mission's state then; null for a mission the snapshot does not hold.
        /// </summary>
        public string GetMissionState(int code)
        {
            string state;
            return missionStates.TryGetValue(code, out state) ? state : null;
        }

        public IEnumerable<int> GetMissionCodes()
        {
            return missionStates.Keys;
        }
    }
}
