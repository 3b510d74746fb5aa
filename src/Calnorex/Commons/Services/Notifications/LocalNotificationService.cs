using System.Collections.Generic;
using Calnorex.Commons.Models.Notifications;

namespace Calnorex.Commons.Services.Notifications
{
	/// <summary>
	/// The device's notifications scheduled by the game, and the number on the game's icon.
	/// </summary>
	public class LocalNotificationService : ILocalNotificationService
	{
		private readonly List<LocalNotificationInfo> scheduled = new List<LocalNotificationInfo> ();

		public IList<LocalNotificationInfo> Scheduled {
			get { return scheduled; }
		}

		public int BadgeNumber { get; private set; }

		public void Schedule (LocalNotificationInfo notification)
		{
			scheduled.Add (notification);
			BadgeNumber++;
		}

		public void CancelAll ()
		{
			scheduled.Clear ();
		}

		/// <summary>
		/// Clears the notifications shown; the scheduled ones stay.
		/// </summary>
		public void Clear ()
		{
		}

		public void ClearBadgeNumber ()
		{
			BadgeNumber = 0;
		}
	}
}
