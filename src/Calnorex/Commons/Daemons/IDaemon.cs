/*
 * Lifecycle of a background daemon: start, pause, resume and stop, with its current state reported
 * as a DaemonState.
 */
namespace Calnorex.Commons.Daemons
{
    public interface IDaemon
    {
        DaemonState State { get; }

        void Start();

        void Pause();

        void Resume();

        void Stop();
    }

    public enum DaemonState
    {
        Ready,
        Running,
        Pausing,
        Paused,
        Stopping,
        Finished
    }
}
