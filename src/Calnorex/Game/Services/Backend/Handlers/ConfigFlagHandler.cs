/*
 * Handles a server config flag by asking the command service for config, then checking the
 * returned versioning data. If a newer bundle is flagged, it shows either a mandatory upgrade
 * popup, which opens the download URL and reloads the app, or an optional one, which only opens
 * the URL. When the server sends no versioning but the stored deprecated version is newer than the
 * running version, a locally built versioning record is used instead.
 */
using Calnorex.Commons.Applications;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Models.Backend;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Services.Commands;

namespace Calnorex.Game.Services.Backend.Handlers
{
    public class ConfigFlagHandler : FlagHandler
    {
        #region Properties

        private IGameCommandService CommandService { get; set; }
        private PopupManager PopupManager { get; set; }
        private IApplicationManager ApplicationManager { get; set; }

        #endregion

        #region Protected methods


        /// <summary>
        /// Starts the config request and returns an unfinished result at once. Callback completes
        /// it when the server answers.
        /// </summary>
        protected override AsyncResult<bool> Execute()
        {
            var result = new AsyncResult<bool>();
            CommandService.GetConfig(r => Callback(r, result));
            return result;
        }

        private void Callback(OperationResult operationResult, AsyncResult<bool> asyncResult)
        {
            // The result is completed with the success flag before any popup logic runs, on
            // failure as well. This lets the base handler treat the run as done and accept later
            // flag changes.
            asyncResult.FillData(operationResult.Success);
            if (operationResult.Success)
            {
                VersioningData versioning = operationResult.Get<VersioningData>("versioning");
                // A locally built versioning record is used only when the server sends none and a
                // deprecated version is stored that is newer than the running one.
                if (versioning == null && AppPrefs.DeprecatedVersion != null && AppPrefs.DeprecatedVersion > AppPrefs.ActualVersion)
                {
                    versioning = new VersioningData(true, true, null, false, null);
                }
                if (versioning != null && versioning.HasNewBundleVersion)
                {
                    if (versioning.ForceBundleDownload)
                    {
                        // Show mandatory upgrade popup that reloads the app
                        System.Action appQuitCallback = () =>
                        {
                            HttpUtil.OpenUrl(ProfileSettings.BundleDownloadUrl);
                            ApplicationManager.ReloadApplication();
                        };
                        var confirmationPopup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
                        confirmationPopup.SetMessageId("MandatoryUpgrade");
                        confirmationPopup.SetData(ConfirmationLayout.OneButton, appQuitCallback);
                        PopupManager.Show(confirmationPopup, PopupShowOption.OnTop);
                    }
                    else
                    {
                        // Show optional upgrade popup
                        System.Action updateCallback = () =>
                        {
                            HttpUtil.OpenUrl(ProfileSettings.BundleDownloadUrl);
                        };
                        var confirmationPopup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
                        confirmationPopup.SetMessageId("OptionalUpgrade");
                        confirmationPopup.SetData(ConfirmationLayout.OneButton, updateCallback);
                        PopupManager.Show(confirmationPopup, PopupShowOption.OnTop);
                    }
                }
            }
        }
        #endregion
    }


}
