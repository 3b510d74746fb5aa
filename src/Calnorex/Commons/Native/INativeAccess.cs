/*
 * Access to the native platform. Version, package name and device id each come with a matching Has
 * flag, and the current profile sits beside them. Beyond those it offers sharing, URL opening with
 * a fallback URL, basic and storage permission requests and checks, opening the app settings, and
 * reading launch parameters by key. Sharing and permission requests return AsyncResult values.
 */
using Calnorex.Commons.Native.Permissions;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Native
{
    public interface INativeAccess
    {
        #region Variables

        bool HasVersion { get; }
        string Version { get; }
        bool HasPackageName { get; }
        string PackageName { get; }
        bool HasDeviceId { get; }
        string DeviceId { get; }
        Profile CurrentProfile { get; }

        #endregion

        bool SupportsSharing { get; }
        AsyncResult<bool> Share(string chooserTitle, string subject, string text, string imagePath, string url);
        bool OpenUrl(string url, string fallbackUrl);
        AsyncResult<RequestPermissionsResult> RequestBasicPermissions(bool force);
        AsyncResult<RequestPermissionsResult> RequestStoragePermission(bool force);
        bool CheckBasicPermissions();
        bool CheckStoragePermission();
        void OpenAppSettings();
        string GetLaunchParameter(string key);
    }
}
