/*
 * Runs a subclass's work as a coroutine lifecycle: Start hands Run to the CoroutineRunner, which
 * calls Setup once, waits on Update passes while the daemon is Running or Paused, then calls
 * TearDown and marks it Finished. Pause, Resume and Stop only change State, which Run checks
 * between passes.
 */
using System.Collections;
using Calnorex.Commons.Utils.Unity;
namespace Calnorex.Commons.Daemons
{
    public abstract class Daemon : IDaemon
    {
        protected readonly log4net.ILog log;

        public Daemon() {
            log = log4net.LogManager.GetLogger(GetType());
            State = DaemonState.Ready;
        }

        /// <summary>
        /// Subclasses must assign this before Start, since Start and Run both execute through it.
        /// </summary>
        protected ICoroutineRunner CoroutineRunner { get; set; }
        public DaemonState State { get; private set; }

        public void Start() {
            if (State == DaemonState.Ready) {
                CoroutineRunner.Execute(Run());
            } else {
                log.WarnFormat("Cannot start {0} in state {1}", GetType().Name, State);
            }
        }

        protected IEnumerator Run() {
            log.InfoFormat("{0} daemon running", GetType().Name);

            State = DaemonState.Running;
            Setup();
            // Pausing is absent from this condition, so it is turned into Paused below before this
            // check; Stopping ends the loop and leads to TearDown.
            while (State.In(DaemonState.Running, DaemonState.Paused)) {
                if (State == DaemonState.Running) {
                    // Waits for the whole Update pass, so Pause or Stop takes effect only after it
                    // returns.
                    yield return CoroutineRunner.Execute(Update());
                } else {
                    // A paused daemon skips Update and only yields, then checks State again.
                    yield return null;
                }
                if (State == DaemonState.Pausing) {
                    State = DaemonState.Paused;
                    log.InfoFormat("{0} daemon paused", GetType().Name);
                }
            }
            TearDown();
            State = DaemonState.Finished;
            log.InfoFormat("{0} daemon finished", GetType().Name);
        }

        public abstract void Setup();
        protected abstract IEnumerator Update();
        public abstract void TearDown();

        public void Pause() {
            if (State == DaemonState.Running) {
                State = DaemonState.Pausing;
            } else {
                log.WarnFormat("Cannot pause {0} in state {1}", GetType().Name, State);
            }
        }
        public void Resume() {
            if (State.In(DaemonState.Pausing, DaemonState.Paused)) {
                State = DaemonState.Running;
                log.InfoFormat("{0} daemon running (resumed)", GetType().Name);
            } else {
                log.WarnFormat("Cannot resume {0} in state {1}", GetType().Name, State);
            }
        }
        /// <summary>
        /// Stopping a Ready daemon makes Start refuse it later, so Setup and TearDown never run.
        /// </summary>
        public void Stop() {
            if (State.In(DaemonState.Ready, DaemonState.Running, DaemonState.Pausing, DaemonState.Paused)) {
                State = DaemonState.Stopping;
            } else {
                log.WarnFormat("Cannot stop {0} in state {1}", GetType().Name, State);
            }
        }
    }

    public static class DaemonStateExtension
    {
        /// <summary>
        /// True when state matches any listed value; an empty list gives false.
        /// </summary>
        public static bool In(this DaemonState state, params DaemonState[] states) {
            foreach (var daemonState in states) {
                if (state == daemonState) {
                    return true;
                }
            }
            return false;
        }
    }
}
