/*
 * Clears the existing notifications and schedules new ones in a single step that finishes in the
 * same frame.
 */
using System;
using System.Collections;

using Calnorex.Commons.Facades.Notifications;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Incidents;

namespace Calnorex.Game.Loading
{
    public class NotificationsLoadingTask : BaseLoadingTask
	{
		#region Constructors

		public NotificationsLoadingTask(float weight = 1) : base(weight) { }

		#endregion

		#region Implement ILoadingTask interface

		public override bool RequiresContext
		{
			get { return true; }
		}

		#endregion

		#region Internal methods

		[Inject]
		private NotificationFacade NotificationFacade { get; set; }

		public override IEnumerator Update ()
		{
			this.NotificationFacade.ClearNotifications();
			// DateTime.Now is local time. With PrescheduleTime 24 and a clock at 10:00, the time
			// passed is 10:00 the next day.
			this.NotificationFacade.ScheduleNotifications(DateTime.Now.AddHours(ProfileSettings.PrescheduleTime));

			yield break;
		}

		#endregion

	}
}
