/*
 * Supplies the world-selection list. GetWorldsInfo returns three fixed worlds. Only world 1 gets
 * live mission and territory counts from MapFacade; worlds 2 and 3 are built locked, marked coming
 * soon and with all counts at zero. WorldInfo holds these values read-only and derives completion,
 * current-world and percentage flags from them.
 */
using Calnorex.Commons.Facades;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Models.Maps;
using System.Collections.Generic;

namespace Calnorex.Game.Facades.Worlds
{
    public class WorldFacade : BaseFacade
    {
        private MapFacade MapFacade
        {
            get;
            set;
        }

        public WorldFacade()
        {
        }

        public void Init()
        {

        }

        public IList<WorldInfo> GetWorldsInfo()
        {
            var result = new List<WorldInfo>();
            // The owned-territories count is requested without a world id, unlike the three other
            // map queries, which all pass world 1.
            result.Add(new WorldInfo(1, "LandOfTheLiving", "yammasWorld", "worldSelector", false, false, MapFacade.GetTotalMissions(1), MapFacade.GetOwnedMissionsCount(1), MapFacade.GetTotalTerritories(1), MapFacade.GetOwnedTerritoriesCount()));
            result.Add(new WorldInfo(2, "EerieLand", "reisWorld", "worldSelector", true, true, 0, 0, 0, 0));
            result.Add(new WorldInfo(3, "TheNewWorld", "renameWorld", "worldSelector", true, true, 0, 0, 0, 0));
            return result;
        }
    }

    public class WorldInfo
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public int TotalMissions { get; private set; }
        public int CompletedMissions { get; private set; }
        public int TotalTerritories { get; private set; }
        public int CompletedTerritories { get; private set; }
        public bool Locked { get; private set; }
        public bool CommingSoon { get; private set; }
        public string IconName { get; private set; }
        public string AtlasName { get; private set; }

        /// <summary>
        /// Needs at least one territory, so a world at 0 of 0 is not complete.
        /// </summary>
        public bool Completed { get { return (TotalTerritories > 0 && CompletedTerritories == TotalTerritories); } }
        /// <summary>
        /// World 1 is always the current one, whatever the counts say.
        /// </summary>
        public bool Current { get { return Id == 1; } }
        /// <summary>
        /// Example: 3 of 12 territories gives 25. With zero territories, as for worlds 2 and 3, the
        /// float division 0/0 yields NaN.
        /// </summary>
        public float Percentage { get { return (100f * CompletedTerritories) / TotalTerritories; } }


        public WorldInfo(int id, string name, string iconName, string atlasName, bool locked, bool commingSoon, int totalMissions, int completedMissions, int totalTerritories, int completedTerritories)
        {
            Id = id;
            Name = name;
            IconName = iconName;
            AtlasName = atlasName;
            Locked = locked;
            CommingSoon = commingSoon;
            TotalMissions = totalMissions;
            CompletedMissions = completedMissions;
            TotalTerritories = totalTerritories;
            CompletedTerritories = completedTerritories;
        }
    }
    
}
