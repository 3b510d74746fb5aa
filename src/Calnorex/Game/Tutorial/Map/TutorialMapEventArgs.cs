/*
 * Event arguments the tutorial receives around map changes. Type is set to the start or end
 * constant and exposed as TargetId, and Name is the same for both.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Tutorial.Map
{
    public class TutorialMapEventArgs : BasicEventArgs
    {
        public const string MAP_CHANGE_START = "MapChangeStart";
        public const string MAP_CHANGE_ENDED = "MapChangeEnded";

        public readonly string Type;

        public TutorialMapEventArgs(string type)
        {
            Type = type;
        }

        public override string Name
        {
            get { return "TUTORIAL_MAP"; }
        }

        public override object TargetId
        {
            get { return Type; }
        }
    }
}
