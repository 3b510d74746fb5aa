/*
 * Loads the user's goals as one object, saves tasks and goals one at a time, and deletes
 * everything.
 */
#region

using Calnorex.Commons.Models.Goals;

#endregion

namespace Calnorex.Commons.Daos.Goals
{
    public interface IGoalDao
    {
        UserGoals GetGoals();

        void SaveTask(Task task);

        void SaveGoal(Goal goal);

        void DeleteAll();
    }
}
