/*
 * Turns the activity facade's come-back impulses into local notifications, one per impulse at its
 * return time, all with the same localized text. ActivityFacade and I18n are not assigned in this
 * code, so they have to be set before GetNotifications is called.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Notifications;
using Calnorex.Commons.Models.Notifications.Definitions;
using Calnorex.Commons.Services.Notifications.Providers;
using Calnorex.Game.Facades.Activities;

namespace Calnorex.Game.Services.Notifications.Providers
{
    /// <summary>
    /// The come-back impulses: at the return time of each, a notification telling that a reward
    /// awaits the player.
    /// </summary>
    public class ComeBackNotificationProvider : INotificationProvider
    {
        private ActivityFacade ActivityFacade { get; set; }

        private I18n I18n { get; set; }

        public ComeBackNotificationProvider(NotificationDefinition definition)
        {
            Definition = definition;
        }

        public NotificationDefinition Definition { get; private set; }

        public IEnumerable<LocalNotificationInfo> GetNotifications()
        {
            // Select is deferred: texts are looked up only when the result is enumerated, and
            // again on each enumeration.
            return ActivityFacade.GetComeBackImpulses().Select(impulse => new LocalNotificationInfo(impulse.ReturnTime, I18n.GetText("Notification.ComeBack")));
        }
    }
}
