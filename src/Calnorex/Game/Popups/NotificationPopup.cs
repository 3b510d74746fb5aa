/*
 * Shows a screen-blocking notification or confirmation popup. The Mode setter switches which
 * button group is active, Init fills the localized text with NotificationId, and each button
 * handler runs its optional callback before closing the popup.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Alerts;

namespace Calnorex.Game.Popups
{
	public class NotificationPopup : Popup
	{
		/// <summary>
		/// The getters are private, so callers can only assign these callbacks. Each one is
		/// optional and skipped when null.
		/// </summary>
		public System.Action<NotificationPopup> OnNotificate { private get; set; }
		public System.Action<NotificationPopup> OnConfirmOk { private get; set; }
		public System.Action<NotificationPopup> OnConfirmCancel { private get; set; }
		
		private NotificationMode mode;
		public NotificationMode Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
				// Runs on every assignment, so the named child buttons must already exist. Any
				// mode other than the two checked hides both button groups.
				ApplyMode();
			}
		}
		
		public string NotificationId { private get; set; }
		
		public NotificationPopup() : base()
		{
			BlockScreen = true;
		}
		
		protected override void Init ()
		{
			base.Init();
			
			// Refresh is called only from here, so a NotificationId set after Init does not update
			// the text.
			Refresh();
		}
		
		private void ApplyMode()
		{
			bool isConfirm = (mode == NotificationMode.CONFIRMATION);
			bool isNotification = (mode == NotificationMode.NOTIFICATION);

			UnityUtils.GetGameObjectByName(this.gameObject, "btConfirmation").SetActive(isConfirm);
			UnityUtils.GetGameObjectByName(this.gameObject, "btNotification").SetActive(isNotification);
		}
		
		private void Refresh()
		{
			LocaleFiller filler = GetComponent<LocaleFiller>();
			filler.Refresh(new Dictionary<string, object>()
				{
					{ "notificationId", NotificationId },
				});
		}
		
		public void Notificated()
		{
			if (OnNotificate != null)
			{
				OnNotificate(this);
			}
			
			Close();
		}
		
		public void ConfirmatedOk()
		{
			if (OnConfirmOk != null)
			{
				OnConfirmOk(this);
			}
			
			Close();
		}
		
		public void ConfirmatedCancel()
		{
			if (OnConfirmCancel != null)
			{
				OnConfirmCancel(this);
			}
			
			Close();
		}
	}
}
