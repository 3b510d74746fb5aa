using Calnorex.Commons.Models.Goals.Definitions;

namespace Calnorex.Commons.Events.Goals
{
    /// <summary>
    /// The player completed a goal; sent for the goal's code.
    /// </summary>
    public class GoalCompleteEventArgs : BasicEventArgs
    {
        public GoalCompleteEventArgs(GoalDefinition goal)
        {
            Goal = goal;
        }

        public override string Name
        {
            get { return "COMPLETE_GOAL"; }
        }

        public override object TargetId
        {
            get { return Goal.Code; }
        }

        public GoalDefinition Goal { get; private set; }
    }
}
