/*
 * Pairs a NotificationDefinition with GetNotifications, which returns its LocalNotificationInfo
 * entries as an IEnumerable.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Notifications;
using Calnorex.Commons.Models.Notifications.Definitions;

namespace Calnorex.Commons.Services.Notifications.Providers
{
	public interface INotificationProvider
	{
		NotificationDefinition Definition { get; }

		IEnumerable<LocalNotificationInfo> GetNotifications ();
	}
}
