using System.Reflection;
using log4net;
using Calnorex.Commons.Native.Permissions;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;

namespace Calnorex.Commons.Native
{
    /// <summary>
    /// The device as the engine shows it, with no native plugin: the profile is the local property
    /// game.profile, permissions are granted, and what is shared goes to the log.
    /// </summary>
    public class NativeAccess : INativeAccess
    {
        public const string PROFILE_PROPERTY = "game.profile";

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Variables

        public bool HasVersion
        {
            get { return true; }
        }

        public string Version
        {
            get { return ProfileSettings.FullVersion; }
        }

        public bool HasPackageName
        {
            get { return false; }
        }

        public string PackageName
        {
            get { return null; }
        }

        public bool HasDeviceId
        {
            get { return false; }
        }

        public string DeviceId
        {
            get { return null; }
        }

        /// <summary>
        /// The profile named by the local properties; Prod when they name none.
        /// </summary>
        public Profile CurrentProfile
        {
            get
            {
                string name = LocalProperties.GetStringProperty(PROFILE_PROPERTY);
                Profile profile = Profile.GetByName(name);
                if (profile == null)
                {
                    log.WarnFormat("Unknown profile '{0}' in {1}, using {2}", name, PROFILE_PROPERTY, Profile.Prod);
                    return Profile.Prod;
                }
                return profile;
            }
        }

        #endregion

        public bool SupportsSharing
        {
            get { return true; }
        }

        /// <summary>
        /// The device's share sheet stands in as the log: what is shared is written there, and the
        /// share is done.
        /// </summary>
        public AsyncResult<bool> Share(string chooserTitle, string subject, string text, string imagePath, string url)
        {
            log.InfoFormat("Shared ({0}): {1} - {2} {3} [{4}]", chooserTitle, subject, text, url, imagePath);
            return new AsyncResult<bool>(true);
        }

        public bool OpenUrl(string url, string fallbackUrl)
        {
            HttpUtil.OpenUrl(string.IsNullOrEmpty(url) ? fallbackUrl : url);
            return true;
        }

        public AsyncResult<RequestPermissionsResult> RequestBasicPermissions(bool force)
        {
            return new AsyncResult<RequestPermissionsResult>(new RequestPermissionsResult(RequestStatus.Granted));
        }

        public AsyncResult<RequestPermissionsResult> RequestStoragePermission(bool force)
        {
            return new AsyncResult<RequestPermissionsResult>(new RequestPermissionsResult(RequestStatus.Granted));
        }

        public bool CheckBasicPermissions()
        {
            return true;
        }

        public bool CheckStoragePermission()
        {
            return true;
        }

        public void OpenAppSettings()
        {
        }

        public string GetLaunchParameter(string key)
        {
            return null;
        }
    }
}
