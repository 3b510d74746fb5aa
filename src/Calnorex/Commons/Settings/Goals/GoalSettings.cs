using System.Collections.Generic;

namespace Calnorex.Commons.Settings.Goals
{
    using Calnorex.Commons.Models.Goals.Definitions;

    /// <summary>
    /// The goals of the goal settings by code, in their order, and their tasks by code.
    /// </summary>
    public class GoalSettings : ISettings
    {
        private readonly Dictionary<int, GoalDefinition> goals = new Dictionary<int, GoalDefinition>();
        private readonly Dictionary<int, TaskDefinition> tasks = new Dictionary<int, TaskDefinition>();
        private readonly List<GoalDefinition> ordered;

        /// <summary>
        /// Throws ArgumentException when two goals, or two tasks, share a code.
        /// </summary>
        public GoalSettings(List<GoalDefinition> goals)
        {
            ordered = goals;
            foreach (GoalDefinition goal in goals)
            {
                this.goals.Add(goal.Code, goal);
                foreach (TaskDefinition task in goal.Tasks)
                {
                    tasks.Add(task.Code, task);
                }
            }
        }

        public bool ExistsGoalDefinition(int code)
        {
            return goals.ContainsKey(code);
        }

        public bool ExistsTaskDefinition(int code)
        {
            return tasks.ContainsKey(code);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown code.
        /// </summary>
        public GoalDefinition GetGoalDefinition(int code)
        {
            GoalDefinition definition;
            if (goals.TryGetValue(code, out definition))
            {
                return definition;
            }
            throw new KeyNotFoundException("No goal for code " + code);
        }

        public IEnumerable<GoalDefinition> GetGoalDefinitions()
        {
            return ordered;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown code.
        /// </summary>
        public TaskDefinition GetTaskDefinition(int code)
        {
            TaskDefinition definition;
            if (tasks.TryGetValue(code, out definition))
            {
                return definition;
            }
            throw new KeyNotFoundException("No goal task for code " + code);
        }
    }
}
