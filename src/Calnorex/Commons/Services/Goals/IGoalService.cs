using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Goals;

namespace Calnorex.Commons.Services.Goals
{
    /// <summary>
    /// Provides actions regarding goals.
    /// </summary>
    public interface IGoalService
    {
        /// <summary>
        /// Retrieves the goal of the user.
        /// </summary>
        UserGoals FindUserGoals();

        /// <summary>
        /// Retrieves a goal from its code.
        /// </summary>
        Goal FindGoal(int code);

        /// <summary>
        /// Retrieves a list of goals with a specific category.
        /// </summary>
        IEnumerable<Goal> FindGoalsByCategory(string category);

        /// <summary>
        /// Checks whether any new goal is active or not.
        /// </summary>
        void CheckForNewGoals(bool analizeExpirableGoals);

        /// <summary>
        /// Tries to buy a specific task with a specific method.
        /// </summary>
        void BuyGoalTask(int goalCode, int taskCode, string buyMethod);

        /// <summary>
        /// Tries to buy a specific task with a specific method and context.
        /// </summary>
        void BuyGoalTask (int goalCode, int taskCode, string buyMethod, IOperationContext context);

        /// <summary>
        /// Makes a specific goal as active.
        /// </summary>
        void ActivateGoal(int goalCode);

        /// <summary>
        /// Shows a previously activated goal.
        /// </summary>
        void ShowGoal(int goalCode);

        /// <summary>
        /// Collects a completed goal.
        /// </summary>
        void CollectGoal(int goalCode);

        /// <summary>
        /// Retrieves the progress of a goal.
        /// </summary>
        double GetGoalProgress(int goalCode);
    }
}
