using System.Collections.Generic;

namespace Calnorex.Commons.Models.Goals
{
    /// <summary>
    /// The states of a goal of the player, by the name the settings give them: active while its
    /// tasks are being done, completed once they all are, expired when its date passed first.
    /// </summary>
    public class GoalState : IGoalState
    {
        /// <summary>
        /// Must stay above the static instances, which add themselves to it.
        /// </summary>
        private static readonly Dictionary<string, GoalState> register = new Dictionary<string, GoalState>();

        public static readonly GoalState Active = new GoalState("active");
        public static readonly GoalState Completed = new GoalState("completed");
        public static readonly GoalState Expired = new GoalState("expired");

        private GoalState(string name)
        {
            Name = name;
            register.Add(name, this);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Names are read in any case; unknown names give null.
        /// </summary>
        public static GoalState GetByName(string name)
        {
            GoalState state;
            return name != null && register.TryGetValue(name.Trim().ToLowerInvariant(), out state) ? state : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
