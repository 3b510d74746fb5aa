using Calnorex.Commons.Models.Notifications;
using Calnorex.Commons.Services.Notifications.Adapters;

namespace Calnorex.Commons.Services.Notifications
{
	/// <summary>
	/// The device's notifications scheduled by the game, and the number on the game's icon,
	/// through the device's adapter.
	/// </summary>
	public class LocalNotificationService : ILocalNotificationService
	{
		public ILocalNotificationAdapter Adapter { get; set; }

		public void Schedule (LocalNotificationInfo notification)
		{
			Adapter.Schedule (notification);
		}

		public void CancelAll ()
		{
			Adapter.CancelAll ();
		}

		public void Clear ()
		{
			Adapter.Clear ();
		}

		public void ClearBadgeNumber ()
		{
			Adapter.ClearBadgeNumber ();
		}
	}
}
