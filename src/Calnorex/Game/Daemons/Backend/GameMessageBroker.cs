/*
 * Extends the shared message broker with the game's popups and error tracking. When connectivity
 * is required, a confirmation popup reports a missing server or connection and hands the caller's
 * callback to that popup. On a desynchronization, the error is tracked together with the pending
 * queue size, then the base handling runs, and the popup shown depends on the error code.
 * PopupManager and TrackingService must be set before any of these paths run.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Daemons.Backend;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Utils.Web;

namespace Calnorex.Game.Daemons.Backend
{
    /// <summary>
    /// Message broker. Goes wherever its needed and carry message with it.
    /// </summary>
    public class GameMessageBroker : MessageBroker
    {
        protected Calnorex.Commons.Popups.PopupManager PopupManager { get; set; }
        protected ITrackingService TrackingService { get; set; }

        public override void TearDown() {
        }
		
		/// <summary>
		/// Public way to show the connectivity popup on demand, with the same callback as
		/// ShowInternetRequired.
		/// </summary>
		public void FroceInternetError(Action callback) {
			ShowInternetRequired(callback);
		}

        protected override void ShowInternetRequired(Action callback) {
            var popup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
            // When HttpUtil reports internet access, the fault is shown as NoServer; otherwise it
            // is shown as NoConnection.
            popup.SetMessageId(HttpUtil.HasInternet() ? "NoServer" : "NoConnection");
            popup.SetData(ConfirmationLayout.OneButton, callback);
            PopupManager.Show(popup, Calnorex.Commons.Popups.PopupShowOption.Over);
        }

        protected override void Desynchronization(string errorCode, string errorMessage)
        {
            TrackingService.Track("error", new Dictionary<string, object>
			{
                {"Action", "backend"},
				{"Code", errorCode},
				{"Pending", MessageQueue.Count},
			});

			// Pending is read before base.Desynchronization runs, so it holds the queue size at
			// the moment the error arrived.
			base.Desynchronization(errorCode, errorMessage);
        }

        protected override void ShowDesynchronization(string errorCode, string errorMessage, Action callback)
        {
            // Only code ce27 gets the MultipleProgressFound confirmation; every other code falls
            // through to the error form, which receives both the code and the message.
            if (errorCode == "ce27")
            {
                var multipleProgressPopup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
                multipleProgressPopup.SetMessageId("MultipleProgressFound");
                multipleProgressPopup.SetData(ConfirmationLayout.OneButton, callback);
                PopupManager.Show(multipleProgressPopup, Calnorex.Commons.Popups.PopupShowOption.OnTop);
            }
            else
            {
                var errorPopup = PopupManager.Create<ErrorFormPopup>("ErrorFormPopup");
                errorPopup.Setup(errorCode, errorMessage, callback);
                PopupManager.Show(errorPopup, Calnorex.Commons.Popups.PopupShowOption.OnTop);
            }
        }
    }
}
