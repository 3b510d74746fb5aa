using System;
using System.IO;
using UnityEngine;

namespace Calnorex.Commons.Profiles
{
    /// <summary>
    /// Settings of the running profile. ProfileLoadingTask fills the settable members by name from
    /// "Data/env/project-common" and then "Data/env/project-&lt;profile&gt;", so a key of the
    /// profile file overrides the same key of the common file.
    /// </summary>
    public static class ProfileSettings
    {
        #region Profile and versions

        public static Profile CurrentProfile { get; set; }

        public static int MajorVersion { get; set; }
        public static int MinorVersion { get; set; }
        public static int BuildNumber { get; set; }

        /// <summary>
        /// "Major.Minor.Build", as shown to the player and in reports.
        /// </summary>
        public static string FullVersion
        {
            get { return BundleVersion.ToString(); }
        }

        /// <summary>
        /// Version of the settings shipped inside the build; downloaded upgrades are newer.
        /// </summary>
        public static Version BundleVersion
        {
            get { return new Version(MajorVersion, MinorVersion, BuildNumber); }
        }

        public static int DatabaseVersion { get; set; }

        #endregion

        #region Bundles

        public static string[] BundleNames { get; set; }

        /// <summary>
        /// Template with the placeholders {version}, {target}, {bundleName}, {compression} and
        /// {backend}.
        /// </summary>
        public static string BundlesUrl { get; set; }
        public static string BundlesDataUrl { get; set; }
        public static int BundlesVersion { get; set; }

        /// <summary>
        /// Seconds, kept as text: an empty or unreadable value means the caller's default.
        /// </summary>
        public static string BundlesExpirationTime { get; set; }

        /// <summary>
        /// Store page of the client, opened when the client must be upgraded.
        /// </summary>
        public static string BundleDownloadUrl { get; set; }

        #endregion

        #region Servers and folders

        public static string BackendBaseUrl { get; set; }
        public static string VgnBaseUrl { get; set; }

        /// <summary>
        /// Folder of the settings unpacked from a downloaded update.
        /// </summary>
        public static string UpdatesPath
        {
            get { return Path.Combine(Application.persistentDataPath, "updates"); }
        }

        /// <summary>
        /// Folder of the settings downloaded by an upgrade, one sub folder per version.
        /// </summary>
        public static string UpgradesPath
        {
            get { return Path.Combine(Application.persistentDataPath, "upgrades"); }
        }

        #endregion

        #region Device

        /// <summary>
        /// Name of a quality level; empty keeps the engine's level.
        /// </summary>
        public static string Quality { get; set; }

        /// <summary>
        /// Megabytes below which the performance warning is shown.
        /// </summary>
        public static int MinimumMemmorySize { get; set; }

        public static float TapSensitivity { get; set; }
        public static float HoldSensitivityOffset { get; set; }

        #endregion

        #region Social, store and services

        public static string FacebookFanPageUrl { get; set; }
        public static string FacebookAppUrl { get; set; }
        public static string RateUrl { get; set; }

        /// <summary>
        /// Hours ahead for which notifications are scheduled.
        /// </summary>
        public static int PrescheduleTime { get; set; }

        public static string PmtsGameCode { get; set; }
        public static string BasePmtsSiteUrl { get; set; }
        public static string CalnorexPinNotifyPmtsMethod { get; set; }

        public static string PlayGamesMainLeaderboardID { get; set; }
        public static string GameCenterMainLeaderboardID { get; set; }
        public static string KochavaLogLevel { get; set; }

        #endregion

        #region Game

        public static int doubleRewardRewardControlId { get; set; }
        public static float doubleRewardWinProbability { get; set; }
        public static float doubleRewardLoseProbability { get; set; }

        /// <summary>
        /// Comma separated tab names.
        /// </summary>
        public static string achievementsTabsOrder { get; set; }

        /// <summary>
        /// Comma separated unit codes.
        /// </summary>
        public static string transitionUnits { get; set; }

        /// <summary>
        /// Names of the switches that the profile turns on.
        /// </summary>
        public static string[] Switches { get; set; }

        #endregion
    }
}
