/*
 * Base class for handlers that react to server flag changes. OnFlagChanged runs Execute only while
 * the handler is enabled, MustExecute accepts the flag, and no earlier run is still pending.
 * Overlapping changes are logged and dropped, and any exception is logged instead of thrown.
 * OnApplicationReloaded forgets the pending run and disables the handler until Enabled is set
 * again.
 */
using System;
using System.Collections.Generic;
using log4net;
using Calnorex.Commons.Events.Backend;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Game.Services.Backend.Handlers
{
    public abstract class FlagHandler
    {
        protected readonly ILog log;

        protected FlagHandler()
        {
            // The logger is named after the concrete subclass, so messages show which handler
            // logged them.
            log = LogManager.GetLogger(GetType());
        }

        protected HashSet<string> Flags { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Result of the latest Execute call. While it exists and is not done, new flag changes are
        /// ignored.
        /// </summary>
        private AsyncResult<bool> result;

        protected abstract AsyncResult<bool> Execute();

        public void OnFlagChanged(object sender, ChangeFlagEventArgs args)
        {
            if (Enabled)
            {
                try
                {
                    if (MustExecute(args.Flag, args.Active))
                    {
                        // A new run starts only before the first run or after the previous one has
                        // finished.
                        if (result == null || result.IsDone)
                        {
                            log.InfoFormat("Handle server flag {0} change to {1}", args.Flag, args.Active);
                            result = Execute();
                        }
                        else
                        {
                            log.InfoFormat("Ignore server flag {0} change to {1} (already handled)", args.Flag, args.Active);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("Error handling change of flag " + args.Flag, e);
                }
            }
        }

        public void OnApplicationReloaded(object sender, EventArgs args)
        {
            // Clearing the pending result means a run left unfinished before the reload cannot
            // block runs after it.
            result = null;
            Enabled = false;
        }

        protected virtual bool MustExecute(string flag, bool active)
        {
            // Only a flag turning active counts, and only for a synchronized user and a flag in
            // Flags; a flag turning inactive never triggers a run.
            return UserPrefs.Synchronized && Flags.Contains(flag) && active;
        }

    }
}
