#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Events.Definitions;

#endregion

namespace Calnorex.Commons.Settings.Events
{
    /// <summary>
    /// The events of the event settings, in their order.
    /// </summary>
    public class EventSettings : ISettings
    {
        private readonly List<EventDefinition> events;

        public EventSettings(List<EventDefinition> events)
        {
            this.events = events;
        }

        public IList<EventDefinition> GetEvents()
        {
            return events;
        }
    }
}
