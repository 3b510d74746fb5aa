/*
 * Event named WORLD_CHANGED whose target is the world id; subclasses can reassign the id through
 * the protected setter, and TargetId follows it.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events
{
    public class WorldChangedEventArgs : BasicEventArgs
    {
        public WorldChangedEventArgs(string worldId) 
        {
            WorldId = worldId;
        }

        public override string Name { get { return "WORLD_CHANGED"; } }
        public override object TargetId { get { return WorldId; } }
        public string WorldId { get; protected set; }
    }
}
