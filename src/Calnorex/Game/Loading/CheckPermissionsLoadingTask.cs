/*
 * Asks the OS for basic permissions, then runs a popup-and-request sequence for storage when
 * storage is not yet granted and the saved preference still allows asking. Each native request and
 * each popup returns an AsyncResult, which Update yields before reading its Data. Popups go
 * through the IPopupController passed in, and each one completes its result through FillData when
 * it closes. AppPrefs.StoragePermissionRequest is cleared in some never-ask outcomes, so later
 * runs skip the storage sequence. In other never-ask paths the app settings screen is opened
 * instead of asking again.
 */
using System.Collections;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Native;
using Calnorex.Commons.Native.Permissions;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Game.Loading
{
    public class CheckPermissionsLoadingTask : BaseLoadingTask
    {
        private const string SWITCH_ID = "game.checkpermissions";

		public CheckPermissionsLoadingTask(IPopupController popupController, float weight = 1.0f) : base(weight) {
			// NativeAccess is built here, while the popup controller comes from the caller;
			// DownloadingController passes itself.
			NativeAccess = new NativeAccess();
			PopupController = popupController;
		}

		public override bool RequiresContext {
			get  { return false; }
		}

        private INativeAccess NativeAccess {
            get;
            set;
        }

        private IPopupController PopupController {
            get;
            set;
        }
			
		public override IEnumerator Update() {
			var result = NativeAccess.RequestBasicPermissions(true);
            yield return result;

            log.InfoFormat("CheckBasicPermissionsLoadingTask: RequestBasicPermissions result: {0}", result);

            // The storage sequence runs only when storage is missing and the preference has not
            // been switched off by an earlier never-ask outcome.
            if (!NativeAccess.CheckStoragePermission() && AppPrefs.StoragePermissionRequest) {

                // This popup cannot be cancelled and its answer is never read; it only has to
                // close before the first storage request is made.
                yield return AskPreVideoAds();

                result = NativeAccess.RequestStoragePermission(true);
                yield return result;

                RequestPermissionsResult requestResult = result.Data;
                log.InfoFormat("CheckBasicPermissionsLoadingTask: RequestStoragePermission > success= {0}", requestResult.Status);

                // If storage is granted on the first request, the task ends with no further popup.
                if (requestResult.Status == RequestStatus.Granted) {
                    yield break;
                }

                // This popup can be cancelled, and its bool decides whether the task keeps asking.
                AsyncResult<bool> askResult = AskPostVideoAds();
                yield return askResult;

                bool accepted = askResult.Data;

                log.InfoFormat("CheckBasicPermissionsLoadingTask: Popup ShowRationale > accepted= {0}", accepted);

                if (!accepted) {
                    // A decline combined with a never-ask status turns the preference off; a
                    // decline after a plain refusal leaves it on, so the next launch asks again.
                    if (requestResult.Status == RequestStatus.ShowRationaleNeverAsk) {
                        log.Info("CheckBasicPermissionsLoadingTask: Never ask again STORAGE");
                        AppPrefs.StoragePermissionRequest = false;
                    }
                    yield break;
                }

                // The user accepted, but the OS will no longer show its own prompt, so the
                // settings screen is the only route left; the preference stays set in this path.
                if ( requestResult.Status == RequestStatus.ShowRationaleNeverAsk) {
                    log.Info("User selected never-ask but then accepted our dialog. Opening settings ...");
                    NativeAccess.OpenAppSettings();
                    yield break;
                }

                result = NativeAccess.RequestStoragePermission(true);
                yield return result;

                requestResult = result.Data;
                log.InfoFormat("CheckBasicPermissionsLoadingTask: RequestStoragePermission > success= {0}", requestResult.Status);

                // After a second refusal with never-ask, the preference is cleared before one last
                // popup; declining that popup simply ends the task.
                if (requestResult.Status == RequestStatus.ShowRationaleNeverAsk) {
                    AppPrefs.StoragePermissionRequest = false;
                    log.Info("User selected never-ask show our dialog once more time");
                    askResult = AskPostVideoAds();
                    yield return askResult;

                    accepted = askResult.Data;

                    if (accepted) {
                        log.Info("User selected never-ask but then accepted our dialog. Opening settings ...");
                        NativeAccess.OpenAppSettings();
                        yield break;
                    }
                }

            }
        }

        private AsyncResult<bool> AskPreVideoAds() {
            var result = new AsyncResult<bool>();
            PopupController.ShowPopup("PreVideoAds", (x) => result.FillData(x), false);
            return result;
        }

        private AsyncResult<bool> AskPostVideoAds() {
            var result = new AsyncResult<bool>();
            PopupController.ShowPopup("PostVideoAds", (x) => result.FillData(x), true);
            return result;
        }
    }
}
