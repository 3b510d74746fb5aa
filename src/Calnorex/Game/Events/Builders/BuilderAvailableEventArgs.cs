/*
 * Event with no payload, published under the name BUILDER_AVAILABLE.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Builders
{
    public class BuilderAvailableEventArgs : BasicEventArgs
    {
        public override string Name
        {
            get { return "BUILDER_AVAILABLE";; }
        }
    }
}
