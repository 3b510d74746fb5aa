using System;
using log4net;
using Calnorex.Commons.Daemons.Backend;
using Calnorex.Commons.Daos.Backend;
using Calnorex.Commons.Models.Backend;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Services.Backend
{
    /// <summary>
    /// Keeps the client's data as the server sends it. The server's data may hold the player's
    /// world (its "user" and the rest of the sections PopulateDatabase reads), which replaces the
    /// local one, its "versioning" and its "config".
    /// </summary>
    public abstract class BackendService : IBackendService
    {
        protected readonly ILog log;

        protected BackendService()
        {
            log = LogManager.GetLogger(GetType());
        }

        protected IVersioningDao VersioningDao { get; set; }

        protected IMessageBroker MessageBroker { get; set; }

        public VersioningData GetVersioningData()
        {
            return VersioningDao.Get();
        }

        /// <summary>
        /// True when the server's data held the world; the user is synchronized from then on. The
        /// config is taken after the world, so it finds the user synchronized.
        /// </summary>
        public bool Synchronize(JSONObject serverData)
        {
            JSONObject versioningJson = serverData.GetObject("versioning");
            if (versioningJson != null)
            {
                VersioningDao.Set(MapVersioningData(versioningJson));
            }
            bool world = serverData.GetObject("user") != null;
            if (world)
            {
                log.Info("Synchronizing the world");
                CleanDatabase();
                PopulateDatabase(serverData);
                UserPrefs.Synchronized = true;
            }
            JSONObject configJson = serverData.GetObject("config");
            if (configJson != null)
            {
                SynchronizeConfig(configJson);
            }
            return world;
        }

        public void ExecuteWhenIdle(Action action)
        {
            MessageBroker.ExecuteWhenIdle(action);
        }

        protected virtual void SynchronizeConfig(JSONObject configJson)
        {
        }

        /// <summary>
        /// Empties what PopulateDatabase fills.
        /// </summary>
        protected abstract void CleanDatabase();

        protected abstract void PopulateDatabase(JSONObject worldJson);

        /// <summary>
        /// Versions are written "major.minor"; a version that is absent is null.
        /// </summary>
        private static VersioningData MapVersioningData(JSONObject json)
        {
            string bundleVersion = json.GetString("newBundleVersion");
            string upgradeVersion = json.GetString("newUpgradeVersion");
            return new VersioningData(json.GetBoolean("hasNewBundleVersion"), json.GetBoolean("forceBundleDownload"),
                bundleVersion == null ? null : new Version(bundleVersion), json.GetBoolean("forceUpgradeDownload"),
                upgradeVersion == null ? null : new Version(upgradeVersion));
        }
    }
}
