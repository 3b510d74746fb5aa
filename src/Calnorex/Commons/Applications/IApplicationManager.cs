/*
 * Contract for reloading or shutting down the application, with IEnumerator hooks that callers
 * register for reload and for shutdown.
 */
#region

using System;
using System.Collections;

#endregion

namespace Calnorex.Commons.Applications
{
    public interface IApplicationManager
    {
        void AddReloadHook(IEnumerator reloadHook);

        void AddShutdownHook(IEnumerator shutdownHook);

        void ReloadApplication();

        void ReloadApplication(Action action);

        void ShutdownApplication();
    }
}
