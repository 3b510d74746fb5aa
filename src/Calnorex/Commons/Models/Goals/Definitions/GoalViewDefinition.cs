using System.Collections.Generic;
using Calnorex.Commons.Settings;

namespace Calnorex.Commons.Models.Goals.Definitions
{
    /// <summary>
    /// How a goal shows outside the game: the achievement it is on each gaming network, by the
    /// network's name.
    /// </summary>
    public class GoalViewDefinition
    {
        public GoalViewDefinition(int code)
        {
            Code = code;
            Achievements = new Dictionary<string, AchievementDefinition>();
        }

        public int Code { get; private set; }

        public Dictionary<string, AchievementDefinition> Achievements { get; private set; }
    }
}
