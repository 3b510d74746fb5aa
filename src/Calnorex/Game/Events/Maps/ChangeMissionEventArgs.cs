/*
 * Event named CHANGE_MISSION that reports a mission going from one state name to another, with
 * both state names kept as plain strings.
 */
using Calnorex.Commons.Events;
using Calnorex.Game.Models.Maps.Definitions;

namespace Calnorex.Game.Events.Maps
{
    public class ChangeMissionEventArgs : BasicEventArgs
    {
        public override string Name { get { return "CHANGE_MISSION"; } }
        /// <summary>
        /// The target is the mission's code, which is read from Mission on each access.
        /// </summary>
        public override object TargetId { get { return Mission.Code; } }

        public MissionDefinition Mission { get; private set; }
        public string OldStateName { get; private set; }
        public string NewStateName { get; private set; }

        public ChangeMissionEventArgs(MissionDefinition mission, string oldStateName, string newStateName)
            : base(1)
        {
            Mission = mission;
            OldStateName = oldStateName;
            NewStateName = newStateName;
        }
    }
}
