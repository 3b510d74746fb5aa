using System.Collections.Generic;

namespace Calnorex.Game.Models.Maps
{
    /// <summary>
    /// What changed on the map between the snapshot it last showed and the current one: the
    /// territories and sea routes that came into view, and the missions whose state changed.
    /// </summary>
    public class MapVariation
    {
        public MapVariation(MapSnapshot from, MapSnapshot to, IEnumerable<int> territories, IEnumerable<int> seaRoutes)
        {
            ShownTerritories = new List<int>();
            ShownSeaRoutes = new List<int>();
            ChangedMissions = new List<int>();
            foreach (int code in territories)
            {
                if (!from.IsTerritoryVisible(code) && to.IsTerritoryVisible(code))
                    ShownTerritories.Add(code);
            }
            foreach (int code in seaRoutes)
            {
                if (!from.IsSeaRouteVisible(code) && to.IsSeaRouteVisible(code))
                    ShownSeaRoutes.Add(code);
            }
            foreach (int code in to.GetMissionCodes())
            {
                if (from.GetMissionState(code) != to.GetMissionState(code))
                    ChangedMissions.Add(code);
            }
            From = from;
            To = to;
        }

        public MapSnapshot From { get; private set; }
        public MapSnapshot To { get; private set; }
        public List<int> ShownTerritories { get; private set; }
        public List<int> ShownSeaRoutes { get; private set; }
        public List<int> ChangedMissions { get; private set; }

        public bool IsEmpty
        {
            get { return ShownTerritories.Count == 0 && ShownSeaRoutes.Count == 0 && ChangedMissions.Count == 0; }
        }
    }
}
