using Calnorex.Commons.Events;
using Calnorex.Game.Models.Achievements;

namespace Calnorex.Game.Events.Achievements
{
    /// <summary>
    /// A visible goal was completed: the achievement it is, null when the goal is neither active
    /// nor completed.
    /// </summary>
    public class AchievementCompleteEventArgs : BasicEventArgs
    {
        public AchievementCompleteEventArgs(Achievement achievement)
        {
            Achievement = achievement;
        }

        public override string Name { get { return "COMPLETE_ACHIEVEMENT"; } }

        public Achievement Achievement { get; private set; }
    }
}
