using System.Collections.Generic;

namespace Calnorex.Commons.Models.Goals
{
    /// <summary>
    /// The goals the player has, by code.
    /// </summary>
    public class UserGoals
    {
        private readonly Dictionary<int, Goal> goals = new Dictionary<int, Goal>();

        public IEnumerable<Goal> Goals
        {
            get { return goals.Values; }
        }

        /// <summary>
        /// A goal of a code already there replaces it.
        /// </summary>
        public void AddGoal(Goal goal)
        {
            goals[goal.Code] = goal;
        }

        /// <summary>
        /// Null when the player does not have the goal.
        /// </summary>
        public Goal GetGoal(int code)
        {
            Goal goal;
            return goals.TryGetValue(code, out goal) ? goal : null;
        }

        public void Clear()
        {
            goals.Clear();
        }
    }
}
