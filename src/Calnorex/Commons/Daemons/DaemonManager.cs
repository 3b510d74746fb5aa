/*
 * Drives every daemon in the Daemons list through its states. RunDaemons starts or resumes them,
 * and the two Wait methods ask them to pause or stop, then yield until none is left in the
 * in-between state. The Wait methods are iterators stepped as coroutines: the requests go out on
 * the first step, and each later step checks the states again.
 */
using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Daemons
{
    /// <summary>
    /// Starts the game's daemons, and pauses or stops those running, waiting until they have
    /// settled.
    /// </summary>
    public class DaemonManager : IDaemonManager
    {
        public IList<IDaemon> Daemons { get; set; }

        public void RunDaemons()
        {
            foreach (IDaemon daemon in Daemons)
            {
                // Daemons that are running, stopping or in any other state are left as they are.
                if (daemon.State == DaemonState.Ready)
                {
                    daemon.Start();
                }
                else if (daemon.State == DaemonState.Paused || daemon.State == DaemonState.Pausing)
                {
                    daemon.Resume();
                }
            }
        }

        public IEnumerator WaitAndPauseDaemons()
        {
            foreach (IDaemon daemon in Daemons)
            {
                if (daemon.State == DaemonState.Running)
                {
                    daemon.Pause();
                }
            }
            while (Any(DaemonState.Pausing))
            {
                yield return null;
            }
        }

        public IEnumerator WaitAndStopDaemons()
        {
            foreach (IDaemon daemon in Daemons)
            {
                if (daemon.State.In(DaemonState.Running, DaemonState.Pausing, DaemonState.Paused))
                {
                    daemon.Stop();
                }
            }
            while (Any(DaemonState.Stopping))
            {
                yield return null;
            }
        }

        /// <summary>
        /// An empty list gives false, so both waits end at once.
        /// </summary>
        private bool Any(DaemonState state)
        {
            foreach (IDaemon daemon in Daemons)
            {
                if (daemon.State == state)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
