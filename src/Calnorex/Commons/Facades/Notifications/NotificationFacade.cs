using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Notifications;
using Calnorex.Commons.Models.Notifications.Definitions;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Notifications;
using Calnorex.Commons.Services.Notifications.Providers;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Notifications;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Facades.Notifications
{
	/// <summary>
	/// Schedules the device's notifications of each provider while the game is away, when the
	/// player allows them, and clears them when the game comes back.
	/// </summary>
	public class NotificationFacade : BaseFacade
	{
		protected ILocalNotificationService LocalNotificationService { get; set; }

		private IList<INotificationProvider> providers;

		/// <summary>
		/// The providers of the notifications, each with its definition: unless set, one of each
		/// kind that the notification settings define, of the class it names.
		/// </summary>
		public IList<INotificationProvider> Providers {
			get { return providers ?? (providers = CreateProviders ()); }
			set { providers = value; }
		}

		private static IList<INotificationProvider> CreateProviders ()
		{
			List<INotificationProvider> created = new List<INotificationProvider> ();
			foreach (NotificationDefinition definition in SettingsModel.Instance.GetSettings<NotificationSettings> ().GetDefinitions ()) {
				INotificationProvider provider = (INotificationProvider)Activator.CreateInstance (definition.ClassName.GetCustomType (), definition);
				Context.Instance.InitObject (provider);
				created.Add (provider);
			}
			return created;
		}

		public void ClearNotifications ()
		{
			LocalNotificationService.CancelAll ();
			LocalNotificationService.Clear ();
			LocalNotificationService.ClearBadgeNumber ();
		}

		/// <summary>
		/// Schedules the notifications due until then, the first of each provider up to its
		/// definition's maximum.
		/// </summary>
		public void ScheduleNotifications (DateTime until)
		{
			if (!UserPrefs.NotificationsEnabled) {
				return;
			}
			foreach (INotificationProvider provider in Providers) {
				IEnumerable<LocalNotificationInfo> notifications = provider.GetNotifications ().Where (notification => notification.FireDate <= until).OrderBy (notification => notification.FireDate);
				if (provider.Definition.MaxAmount != null) {
					notifications = notifications.Take ((int)provider.Definition.MaxAmount);
				}
				foreach (LocalNotificationInfo notification in notifications) {
					LocalNotificationService.Schedule (notification);
				}
			}
		}

		public void OnApplicationPaused (object sender, EventArgs args)
		{
			ClearNotifications ();
			ScheduleNotifications (DateTime.Now.AddHours (ProfileSettings.PrescheduleTime));
		}

		public void OnApplicationResumed (object sender, EventArgs args)
		{
			ClearNotifications ();
		}
	}
}
