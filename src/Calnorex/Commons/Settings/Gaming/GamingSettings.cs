using System.Collections.Generic;
using Calnorex.Commons.Models.Gaming.Definitions;
using Calnorex.Commons.Models.Goals.Definitions;
using Calnorex.Commons.Settings.Goals;

namespace Calnorex.Commons.Settings.Gaming
{
    /// <summary>
    /// The gaming settings: the achievements, by goal code, which are also the goals' views
    /// (GoalViewSettings), and the leaderboards by aggregate id.
    /// </summary>
    public class GamingSettings : GoalViewSettings
    {
        public GamingSettings(Dictionary<int, AchievementDefinition> achievements, Dictionary<string, LeaderboardDefinition> leaderboards)
            : base(new Dictionary<int, GoalViewDefinition>())
        {
            Leaderboards = leaderboards;
            foreach (AchievementDefinition achievement in achievements.Values)
            {
                GoalViewDefinition view = new GoalViewDefinition(achievement.Code);
                view.Achievements[achievement.GamingNetwork.Name] = achievement;
                Goals[achievement.Code] = view;
            }
        }

        public Dictionary<string, LeaderboardDefinition> Leaderboards { get; private set; }
    }
}
