using Calnorex.Commons.Models.Goals;

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the player has the goal of that code in one of the states given (lock "goal").
    /// </summary>
    public class GoalUnlockCondition : IUnlockCondition
    {
        public GoalUnlockCondition(int code, IGoalState[] states)
        {
            Code = code;
            States = states;
        }

        public string Name
        {
            get { return "goal"; }
        }

        public int Code { get; private set; }

        public IGoalState[] States { get; private set; }
    }
}
