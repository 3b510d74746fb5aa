// Stands in for the device's local notifications (Android's, iOS's): nothing is shown. It keeps
// and logs what the game schedules and cancels.
using System.Collections.Generic;
using log4net;
using Calnorex.Commons.Models.Notifications;

namespace Calnorex.Commons.Services.Notifications.Adapters
{
	/// <summary>
	/// The notifications of the device, as a list of those scheduled.
	/// </summary>
	public class FakeLocalNotificationAdapter : ILocalNotificationAdapter
	{
		private static readonly ILog log = LogManager.GetLogger (typeof(FakeLocalNotificationAdapter));

		private readonly List<LocalNotificationInfo> scheduled = new List<LocalNotificationInfo> ();

		public IList<LocalNotificationInfo> Scheduled {
			get { return scheduled; }
		}

		public void Schedule (LocalNotificationInfo notification)
		{
			log.InfoFormat ("Notification scheduled at {0}: {1}", notification.FireDate, notification.Message);
			scheduled.Add (notification);
		}

		public void CancelAll ()
		{
			log.InfoFormat ("{0} notifications cancelled", scheduled.Count);
			scheduled.Clear ();
		}

		/// <summary>
		/// No notification is shown: none to clear.
		/// </summary>
		public void Clear ()
		{
		}

		public void ClearBadgeNumber ()
		{
		}
	}
}
