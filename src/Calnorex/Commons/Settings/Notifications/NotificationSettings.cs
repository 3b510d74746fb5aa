/*
 * Holds the notification definitions for the settings model; the list given to the constructor is
 * stored as is, and GetDefinitions returns that same list, so a change made through either
 * reference shows in both.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Notifications.Definitions;

namespace Calnorex.Commons.Settings.Notifications
{
    /// <summary>
    /// The kinds of the device's notifications, in their order.
    /// </summary>
    public class NotificationSettings : ISettings
    {
        private readonly List<NotificationDefinition> definitions;

        public NotificationSettings(List<NotificationDefinition> definitions)
        {
            this.definitions = definitions;
        }

        public IList<NotificationDefinition> GetDefinitions()
        {
            return definitions;
        }
    }
}
