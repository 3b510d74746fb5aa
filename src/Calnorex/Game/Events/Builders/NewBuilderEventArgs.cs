/*
 * Event with no payload, published under the name NEW_BUILDER.
 */
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Builders
{
    public class NewBuilderEventArgs : BasicEventArgs
    {
        public override string Name
        {
            get { return "NEW_BUILDER"; }
        }
    }
}
