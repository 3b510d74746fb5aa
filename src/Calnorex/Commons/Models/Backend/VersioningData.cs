using System;

namespace Calnorex.Commons.Models.Backend
{
    /// <summary>
    /// What the server says of the client's versions: whether a newer bundle (the application)
    /// is out and must be downloaded, and which newer settings upgrade there is and whether it
    /// must be downloaded before playing on.
    /// </summary>
    public class VersioningData
    {
        public VersioningData(bool hasNewBundleVersion, bool forceBundleDownload, Version newBundleVersion,
            bool forceUpgradeDownload, Version newUpgradeVersion)
        {
            HasNewBundleVersion = hasNewBundleVersion;
            ForceBundleDownload = forceBundleDownload;
            NewBundleVersion = newBundleVersion;
            ForceUpgradeDownload = forceUpgradeDownload;
            NewUpgradeVersion = newUpgradeVersion;
        }

        public bool HasNewBundleVersion { get; private set; }

        public bool ForceBundleDownload { get; private set; }

        public Version NewBundleVersion { get; private set; }

        public bool ForceUpgradeDownload { get; private set; }

        /// <summary>
        /// Null when there is no settings upgrade.
        /// </summary>
        public Version NewUpgradeVersion { get; private set; }
    }
}
