using System.Collections.Generic;
using Calnorex.Commons.Models.Goals.Definitions;

namespace Calnorex.Commons.Settings.Goals
{
    /// <summary>
    /// How the goals show outside the game, by goal code: the achievements of the gaming
    /// networks.
    /// </summary>
    public class GoalViewSettings : ISettings
    {
        public GoalViewSettings(Dictionary<int, GoalViewDefinition> goals)
        {
            Goals = goals;
        }

        public Dictionary<int, GoalViewDefinition> Goals { get; private set; }

        /// <summary>
        /// Null when the goal has no view.
        /// </summary>
        public GoalViewDefinition GetGoalView(int code)
        {
            GoalViewDefinition view;
            return Goals.TryGetValue(code, out view) ? view : null;
        }
    }
}
