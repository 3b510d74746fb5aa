using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Timers;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Daemons.Timers
{
    /// <summary>
    /// Completes the timers it holds once their time has come, checking each frame while it
    /// runs. A timer whose time came before the last check (while the daemon was paused) is told
    /// so.
    /// </summary>
    public class TimerManager : Daemon, ITimerManager
    {
        private readonly Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
        private System.DateTime lastCheck;

        /// <summary>
        /// A timer with the id of one held takes its place.
        /// </summary>
        public void Add(Timer timer)
        {
            Remove(timer.Id);
            timers[timer.Id] = timer;
        }

        public void Remove(string id)
        {
            Timer timer;
            if (timers.TryGetValue(id, out timer))
            {
                timers.Remove(id);
                timer.Dispose();
            }
        }

        public void Clear()
        {
            foreach (Timer timer in timers.Values)
            {
                timer.Dispose();
            }
            timers.Clear();
        }

        /// <summary>
        /// Completes the timers whose time has come, soonest first.
        /// </summary>
        public void CheckTimers()
        {
            System.DateTime now = DateTimeHelper.Current();
            var due = new List<Timer>();
            foreach (Timer timer in timers.Values)
            {
                if (timer.Time <= now)
                {
                    due.Add(timer);
                }
            }
            due.Sort((a, b) => a.Time.CompareTo(b.Time));
            foreach (Timer timer in due)
            {
                Timer held;
                if (timers.TryGetValue(timer.Id, out held) && held == timer)
                {
                    timers.Remove(timer.Id);
                    timer.Complete(timer.Time < lastCheck);
                }
            }
            lastCheck = now;
        }

        public override void Setup()
        {
            lastCheck = DateTimeHelper.Current();
        }

        protected override IEnumerator Update()
        {
            CheckTimers();
            yield return null;
        }

        public override void TearDown()
        {
            Clear();
        }
    }
}
