#region

using Calnorex.Commons.Models.Goals;

#endregion

namespace Calnorex.Commons.Daos.Goals
{
    /// <summary>
    /// The player's goals, kept in memory: the goals and tasks saved are those of the one
    /// UserGoals it hands out.
    /// </summary>
    public class CacheGoalDao : IGoalDao, ICacheControl
    {
        private readonly UserGoals goals = new UserGoals();

        public UserGoals GetGoals()
        {
            return goals;
        }

        /// <summary>
        /// A task is kept with its goal, which holds it.
        /// </summary>
        public void SaveTask(Task task)
        {
        }

        public void SaveGoal(Goal goal)
        {
            goals.AddGoal(goal);
        }

        public void DeleteAll()
        {
            goals.Clear();
        }

        public void ClearCache()
        {
            goals.Clear();
        }
    }
}
