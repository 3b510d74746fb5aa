/*
 * Keeps a loading step running until the game command service has initialised against the backend
 * and the outcome is handled. Update starts Init and then polls every frame. It reruns Init when
 * retry is set and finishes once done is set. InitCallback decides the outcome: with no upgrade
 * needed it finishes at once, an optional upgrade finishes after either answer, and a forced
 * upgrade retries after opening the download URL. Failures show a popup and leave done false, so
 * the task keeps waiting.
 */
using System;
using System.Collections;
using log4net;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Backend;
using Calnorex.Commons.Applications;
using Calnorex.Commons.Facades.Authentication;
using Calnorex.Game.Services.Commands;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Web;
using UnityEngine;

namespace Calnorex.Game.Loading
{
	/// <summary>
	/// Initiates game connection to Backend
	/// </summary>
	public class GameInitLoadingTask : BaseLoadingTask
	{
		/// <summary>
		/// Set to true by InitCallback, or by an upgrade popup callback, and this ends the Update
		/// loop.
		/// </summary>
		private bool done = false;
		/// <summary>
		/// Set by the forced-upgrade callback. Update clears it before calling Init again, so each
		/// click triggers one retry.
		/// </summary>
		private bool retry = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameInitLoadingTask"/> class.
		/// </summary>
		public GameInitLoadingTask() : base(1f)
		{		
		}

		public override bool RequiresContext
		{
			get { return true; }
		}

		private AuthenticationFacade AuthenticationFacade { get; set; }
		private IGameCommandService CommandService { get; set; }
		private PopupManager PopupManager { get; set; }
		private IApplicationManager ApplicationManager { get; set; }
		private ICoroutineRunner CoroutineRunner { get; set; }

		/// <summary>
		/// The method to be called while running
		/// </summary>
		/// <returns>The enumerator</returns>
		public override IEnumerator Update()
		{
			CommandService.Init(true, InitCallback);

			// The coroutine yields once per frame until a callback sets done. A second Init call
			// is made only from here, when retry is set.
			while (!done)
			{
				if (retry)
				{
					retry = false;
					CommandService.Init(true, InitCallback);
				}
				yield return new WaitForEndOfFrame();
			}
		}

        protected void InitCallback(OperationResult result)
        {
            if (result.Success)
            {
                VersioningData versioningData = result.Get<VersioningData> ("versioning");
                // When the backend sends no versioning data but the stored deprecated version is
                // above the running version, a local VersioningData is built so the upgrade check
                // below does not skip this client.
                if (versioningData == null && AppPrefs.DeprecatedVersion != null && AppPrefs.DeprecatedVersion > AppPrefs.ActualVersion)
                {
                    versioningData = new VersioningData (true, true, null, false, null);
                }
                if (versioningData != null && versioningData.HasNewBundleVersion) {
                    if (versioningData.ForceBundleDownload) {
                        // A forced upgrade sets retry, not done. After the user opens the download
                        // URL the backend is asked again, and the popup returns if the client is
                        // still outdated.
                        Action callbackDownload = () => {
                            HttpUtil.OpenUrl (ProfileSettings.BundleDownloadUrl);
                            retry = true;
                        };
                        GenericConfirmationPopup confirmationPopup = PopupManager.Create <GenericConfirmationPopup> ("ConfirmationPopup");
                        confirmationPopup.SetMessageId ("MandatoryUpgrade");
                        confirmationPopup.SetData (ConfirmationLayout.OneButton, callbackDownload);
                        PopupManager.Show (confirmationPopup, PopupShowOption.Over);
                    } else {
                        Action callbackDownload = () => {
                            HttpUtil.OpenUrl (ProfileSettings.BundleDownloadUrl);
                            done = true;
                        };
                        // Declining an optional upgrade ends the task the same way accepting it
                        // does, only without opening the URL.
                        Action callbackDonotDownload = () => {
                            done = true;
                        };
                        GenericConfirmationPopup confirmationPopup = PopupManager.Create <GenericConfirmationPopup> ("ConfirmationPopup");
                        confirmationPopup.SetMessageId ("OptionalUpgrade");
                        confirmationPopup.SetData (ConfirmationLayout.OneButton, callbackDownload, callbackDonotDownload);
                        PopupManager.Show (confirmationPopup, PopupShowOption.Over);
                    }
                } else {
                    done = true;
                }
            }
			else
			{
				log.ErrorFormat("Init failed with error {0} : {1}", result.ErrorCode, result.ErrorMessage);
				// Error code "ge4" gets its own popup, whose confirm action disables the stored
				// user through the authentication facade.
				if (result.ErrorCode == "ge4")
				{
                    Action callback = () =>
						{
                            AuthenticationFacade.DisableUser(AppPrefs.UserId);		
						};
					GenericConfirmationPopup confirmationPopup = PopupManager.Create<GenericConfirmationPopup>("DisabledUser");
					confirmationPopup.SetMessageId("NeedAuthenticate");
					confirmationPopup.SetData(ConfirmationLayout.OneButton, callback);
                    PopupManager.Show(confirmationPopup, PopupShowOption.Over);
				}
				else
				{
                    // Any other error shows an error form whose action reloads the whole
                    // application.
                    Action callback = ApplicationManager.ReloadApplication;
					ErrorFormPopup errorFormPopup = PopupManager.Create<ErrorFormPopup>("ErrorFormPopup");
					errorFormPopup.Setup(result.ErrorCode, result.ErrorMessage, callback);
                    PopupManager.Show(errorFormPopup, PopupShowOption.Over);
				}
			}
		}
	}
}
