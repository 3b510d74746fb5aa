/*
 * Schedules a LocalNotificationInfo, cancels all, clears, and clears the badge number;
 * ILocalNotificationAdapter declares the same members.
 */
using Calnorex.Commons.Models.Notifications;

namespace Calnorex.Commons.Services.Notifications
{
	public interface ILocalNotificationService
	{
		void Schedule (LocalNotificationInfo notification);

		void CancelAll ();

		void Clear ();

		void ClearBadgeNumber ();
	}
}
