/*
 * Provides the game's popups for the upgrade settings task. It shows a one-button reload request
 * placed on top, and a one-button connection error shown over the others. In both, the button runs
 * the callback passed in.
 */
using System;

using UnityEngine;

using Calnorex.Commons.Loading;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Web;

namespace Calnorex.Game.Loading
{
	public class GameUpgradeSettingsLoadingTask: UpgradeSettingsLoadingTask
	{
		public GameUpgradeSettingsLoadingTask(float weight = 1.0f)
			: base(weight)
		{ }

		[Inject] private PopupManager PopupManager { get; set; }

		protected override void ShowReloadRequired(Action callback)
		{
			var popup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
			popup.SetMessageId("ReloadRequest");
			popup.SetData(ConfirmationLayout.OneButton, callback);
			PopupManager.Show(popup, PopupShowOption.OnTop);
		}

		protected override void ShowInternetRequired(Action callback)
		{
			// Picks NoServer when the internet is reachable but the request still failed, and
			// NoConnection when there is no internet at all.
			string message = HttpUtil.HasInternet() ? "NoServer" : "NoConnection";

			var popup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
			popup.SetMessageId(message);
			popup.SetData(ConfirmationLayout.OneButton, callback);
			PopupManager.Show(popup, PopupShowOption.Over);
		}
	}
}
