/*
 * Event with no payload, published under the name BUILDER_NOT_AVAILABLE.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Builders
{
    public class BuilderNotAvailableEventArgs : BasicEventArgs
    {
        public override string Name
        {
            get { return "BUILDER_NOT_AVAILABLE"; }
        }
    }
}
