using System;
using UnityEngine;
using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Models.Preferences
{
    /// <summary>
    /// Preferences of the installation, whoever plays, kept in the engine's player preferences.
    /// </summary>
    public static class AppPrefs
    {
        private const string USER_ID = "app.userId";
        private const string ACTUAL_VERSION = "app.actualVersion";
        private const string PLAYED_VERSION = "app.playedVersion";
        private const string UPDATE_VERSION = "app.updateVersion";
        private const string UPGRADE_VERSION = "app.upgradeVersion";
        private const string DEPRECATED_VERSION = "app.deprecatedVersion";
        private const string STORAGE_PERMISSION_REQUEST = "app.storagePermissionRequest";
        private const string PERFORMANCE_WARNING_SHOWN = "app.performanceWarningShown";
        private const string LANGUAGE = "app.language";

        /// <summary>
        /// Id of the user playing on this installation; 0 while there is none.
        /// </summary>
        public static long UserId
        {
            get { return long.Parse(PlayerPrefs.GetString(USER_ID, "0")); }
            set { SetString(USER_ID, value.ToString()); }
        }

        /// <summary>
        /// Version of the settings in use: the downloaded upgrade, or the settings of the build
        /// while none is set.
        /// </summary>
        public static Version ActualVersion
        {
            get { return GetVersion(ACTUAL_VERSION) ?? ProfileSettings.BundleVersion; }
            set { SetVersion(ACTUAL_VERSION, value); }
        }

        /// <summary>
        /// Version played last on this installation; null before the first game.
        /// </summary>
        public static Version PlayedVersion
        {
            get { return GetVersion(PLAYED_VERSION); }
            set { SetVersion(PLAYED_VERSION, value); }
        }

        /// <summary>
        /// Number of the downloaded update in use; 0 for none.
        /// </summary>
        public static int UpdateVersion
        {
            get { return PlayerPrefs.GetInt(UPDATE_VERSION, 0); }
            set
            {
                PlayerPrefs.SetInt(UPDATE_VERSION, value);
                PlayerPrefs.Save();
            }
        }

        public static Version UpgradeVersion
        {
            get { return GetVersion(UPGRADE_VERSION); }
            set { SetVersion(UPGRADE_VERSION, value); }
        }

        /// <summary>
        /// Version below which the server no longer accepts the client; null when not known.
        /// </summary>
        public static Version DeprecatedVersion
        {
            get { return GetVersion(DEPRECATED_VERSION); }
            set { SetVersion(DEPRECATED_VERSION, value); }
        }

        /// <summary>
        /// Whether the storage permission may still be asked for; true until the player refuses
        /// for good.
        /// </summary>
        public static bool StoragePermissionRequest
        {
            get { return GetBool(STORAGE_PERMISSION_REQUEST, true); }
            set { SetBool(STORAGE_PERMISSION_REQUEST, value); }
        }

        public static bool PerformanceWarningShown
        {
            get { return GetBool(PERFORMANCE_WARNING_SHOWN, false); }
            set { SetBool(PERFORMANCE_WARNING_SHOWN, value); }
        }

        /// <summary>
        /// Language chosen by the player; null until one is chosen.
        /// </summary>
        public static string Language
        {
            get { return PlayerPrefs.HasKey(LANGUAGE) ? PlayerPrefs.GetString(LANGUAGE) : null; }
            set { SetString(LANGUAGE, value); }
        }

        #region Helpers

        internal static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        internal static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            PlayerPrefs.Save();
        }

        internal static Version GetVersion(string key)
        {
            return PlayerPrefs.HasKey(key) ? new Version(PlayerPrefs.GetString(key)) : null;
        }

        internal static void SetVersion(string key, Version value)
        {
            SetString(key, value == null ? null : value.ToString());
        }

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        internal static void SetString(string key, string value)
        {
            if (value == null)
            {
                PlayerPrefs.DeleteKey(key);
            }
            else
            {
                PlayerPrefs.SetString(key, value);
            }
            PlayerPrefs.Save();
        }

        #endregion
    }
}
