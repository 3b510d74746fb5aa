using System.Collections.Generic;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Notifications;
using Calnorex.Commons.Models.Notifications.Definitions;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Notifications.Providers;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Utils;

namespace Calnorex.Game.Services.Notifications.Providers
{
    /// <summary>
    /// The town's items in a state that they leave by time (an upgrade, a training, the hero
    /// waking up): a notification when each is done, if that is still to come.
    /// </summary>
    public class ItemReadyNotificationProvider : INotificationProvider
    {
        private IItemService ItemService { get; set; }

        private IStateService StateService { get; set; }

        private I18n I18n { get; set; }

        public ItemReadyNotificationProvider(NotificationDefinition definition)
        {
            Definition = definition;
        }

        public NotificationDefinition Definition { get; private set; }

        public IEnumerable<LocalNotificationInfo> GetNotifications()
        {
            List<LocalNotificationInfo> notifications = new List<LocalNotificationInfo>();
            foreach (Item item in ItemService.GetItemsByTag("Stateful"))
            {
                IStateful stateful = item.GetCapability<IStateful>();
                int seconds = stateful == null ? 0 : StateService.GetTransitionTime(item.Definition, stateful.LastKnownState.Name);
                if (seconds > 0 && stateful.Since.AddSeconds(seconds) > DateTimeHelper.Current())
                {
                    notifications.Add(new LocalNotificationInfo(stateful.Since.AddSeconds(seconds), I18n.GetText("Notification.ItemReady")));
                }
            }
            return notifications;
        }
    }
}
