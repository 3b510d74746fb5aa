/*
 * Declares the same four members as ILocalNotificationService: schedule one LocalNotificationInfo,
 * cancel all, clear, and clear the badge number.
 */
using Calnorex.Commons.Models.Notifications;

namespace Calnorex.Commons.Services.Notifications.Adapters
{
	public interface ILocalNotificationAdapter
	{
		void Schedule (LocalNotificationInfo notification);

		void CancelAll ();

		void Clear ();

		void ClearBadgeNumber ();
	}
}
