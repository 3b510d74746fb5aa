/*
 * Runs the daemons, and pauses or stops them through coroutines that callers iterate.
 */
#region

using System.Collections;

#endregion

namespace Calnorex.Commons.Daemons
{
    public interface IDaemonManager
    {
        void RunDaemons();

        IEnumerator WaitAndPauseDaemons();

        IEnumerator WaitAndStopDaemons();
    }
}
